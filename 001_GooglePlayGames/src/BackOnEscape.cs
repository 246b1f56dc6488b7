/*
 * Each frame, an Escape press calls Back on the SceneNavigation singleton.
 */
using UnityEngine;

public class BackOnEscape : MonoBehaviour
{
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ManualSingleton<SceneNavigation>.Instance.Back();
        }
    }
}
