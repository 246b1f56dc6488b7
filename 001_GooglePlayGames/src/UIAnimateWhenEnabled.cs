using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the "Enabled" trigger of its Animator initialDelay seconds after being enabled.
/// </summary>
public class UIAnimateWhenEnabled : MonoBehaviour
{
	public float initialDelay;

	public void OnEnable()
	{
		if (gameObject.activeInHierarchy)
			StartCoroutine(Play(initialDelay));
	}

	IEnumerator Play(float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		GetComponent<Animator>().SetTrigger("Enabled");
	}
}
