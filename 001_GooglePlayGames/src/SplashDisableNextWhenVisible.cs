/*
 * Keeps a button non-interactable while this object's Graphic is enabled. The button becomes
 * interactable again when the Graphic is disabled or when this component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashDisableNextWhenVisible : MonoBehaviour {
    public Button disableMe;

    Graphic graphic;

    bool curEnabled = true;

    void Awake()
    {
        graphic = GetComponent<Graphic>();
    }

	void OnEnable () {
        DoUpdate(true);
	}

    void Update()
    {
        DoUpdate(false);
    }

    void DoUpdate(bool force)
    {
        bool shouldEnable = !graphic.enabled;
        // Writes only when the state changes, except for the forced call from OnEnable, which
        // resyncs the button after reactivation.
        if (force || shouldEnable != curEnabled)
        {
            disableMe.interactable = shouldEnable;
            curEnabled = shouldEnable;
        }
    }
    void OnDisable()
    {
        disableMe.interactable = curEnabled = true;
    }
}
