using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Button's onClick call as a scene or prefab saves it (Unity's persistent call): the target
/// component and its method. Being serialized, Instantiate copies it with the object (the target
/// remapped inside a copied prefab); the call is added to the Button when the object wakes.
/// </summary>
public class PersistentCall : MonoBehaviour
{
	public Component target;
	public string method;

	void Awake()
	{
		MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		GetComponent<Button>().onClick.AddListener(() => m.Invoke(target, null));
	}
}
