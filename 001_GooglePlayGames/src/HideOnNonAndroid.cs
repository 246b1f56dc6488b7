/*
 * Awake and OnEnable have empty bodies, so the component changes nothing at runtime.
 */
using UnityEngine;

public class HideOnNonAndroid : MonoBehaviour
{

	void Awake()
	{
	}

	void OnEnable()
	{
	}
}
