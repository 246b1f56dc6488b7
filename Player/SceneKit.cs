using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a scene as Unity's editor had saved it: the roots a scene lists, with the game's
/// components, and their serialized references filled by type. A reference to a component the
/// scene lists, or to an object the scene names as the field is named, is that one; any other is a
/// child object named after the field holding that component (filled the same way, a few levels
/// deep); a prefab reference is such an object taken out of the world as a prefab.
/// </summary>
public static class SceneKit
{
	const int MaxDepth = 4;

	/// <summary>"Type.field" -> the path of the child made for it, where the code needs a certain shape.</summary>
	public static readonly Dictionary<string, string> Paths = new Dictionary<string, string>();
	/// <summary>"Type.field" of prefabs whose name doesn't say so.</summary>
	public static readonly HashSet<string> Prefabs = new HashSet<string>();
	/// <summary>"Type.field" of arrays and lists the code reads elements of -> how many.</summary>
	public static readonly Dictionary<string, int> Elements = new Dictionary<string, int>();
	/// <summary>Components an object of a type also holds (as the game's prefabs of it do); a generic
	/// type definition stands for its constructions.</summary>
	public static readonly Dictionary<Type, Type[]> With = new Dictionary<Type, Type[]>();
	/// <summary>"objectName.field" -> the value a scene gives it.</summary>
	public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

	static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
	{
		{ typeof(Graphic), typeof(Image) }, { typeof(MaskableGraphic), typeof(Image) }, { typeof(Selectable), typeof(Button) },
		{ typeof(InOutAnimationController), typeof(BasicInOutAnimationController) },
	};
	static readonly Assembly game = typeof(ConfigSettings).Assembly;
	static readonly List<Component> listed = new List<Component>();
	static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

	/// <summary>A root object of the scene with these components.</summary>
	public static GameObject Root(string name, params Type[] types)
	{
		return Add(new GameObject(name), types);
	}

	/// <summary>A listed object under parent.</summary>
	public static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return Add(go, types);
	}

	static GameObject Add(GameObject go, Type[] types)
	{
		named[go.name] = go;
		foreach (Type t in types)
			listed.Add(AddComponent(go, t));
		return go;
	}

	/// <summary>Fills the references of everything listed since the last Finish.</summary>
	public static void Finish()
	{
		foreach (Component c in listed.ToArray())
			if (c != null)
				FillAll(c.gameObject, 0);
		listed.Clear();
		named.Clear();
	}

	static Component AddComponent(GameObject go, Type t)
	{
		if (t == typeof(Transform) || t == typeof(RectTransform))
			return t == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
		Component c = go.GetComponent(t) ?? go.AddComponent(t);
		for (Type b = t; b != null; b = b.BaseType)
		{
			Type[] more;
			if (With.TryGetValue(b, out more) || b.IsGenericType && With.TryGetValue(b.GetGenericTypeDefinition(), out more))
				foreach (Type m in more)
					if (go.GetComponent(m) == null)
						go.AddComponent(m);
		}
		if (c is Button && c.GetComponentInChildren<UIText>(true) == null)
			Make(go.transform, "Text", typeof(UIText), 99);
		if (c is Renrivan.UITextInputField && go.GetComponent<InputField>() == null)
			go.AddComponent<InputField>().placeholder = ((UIText)Make(go.transform, "Placeholder", typeof(UIText), 99)).textRenderer.TextRendererComponent;
		return c;
	}

	static void FillAll(GameObject go, int depth)
	{
		foreach (Component c in go.GetComponents<MonoBehaviour>())
			Fill(c, depth);
	}

	static void Fill(Component c, int depth)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
					continue;
				string key = t.Name.Split('`')[0] + "." + f.Name;
				object v;
				if (Values.TryGetValue(c.gameObject.name + "." + f.Name, out v))
				{
					f.SetValue(c, v);
					continue;
				}
				v = f.GetValue(c);
				Type ft = f.FieldType;
				if (IsRef(ft))
				{
					if (v == null || !(UnityEngine.Object)v)
						f.SetValue(c, Provide(c, key, f.Name, ft, depth));
				}
				else if (Elements.ContainsKey(key) && (v == null || ((IList)v).Count == 0))
				{
					Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					IList list = ft.IsArray ? (IList)Array.CreateInstance(et, Elements[key]) : (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < Elements[key]; i++)
					{
						object e = IsRef(et) ? Provide(c, key, f.Name + i, et, depth) : et == typeof(Sprite) ? Resources.Load(f.Name + i, et) : et.IsValueType ? Activator.CreateInstance(et) : null;
						if (ft.IsArray) list[i] = e; else list.Add(e);
					}
					f.SetValue(c, list);
				}
				else if (v == null && (ft == typeof(Sprite) || ft == typeof(AudioClip)))
					f.SetValue(c, Resources.Load(f.Name, ft));
				else if (v == null && ft == typeof(Material))
					f.SetValue(c, new Material());
			}
	}

	static bool IsRef(Type t)
	{
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
	}

	static object Provide(Component owner, string key, string name, Type t, int depth)
	{
		bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Prefabs.Contains(key);
		GameObject go = null;
		Transform own = prefab ? null : owner.transform.Find(name);
		if (own != null)
			go = own.gameObject;
		if (own != null || !prefab && named.TryGetValue(name, out go))
		{
			if (t == typeof(GameObject))
				return go;
			Type nt = Concrete(t);
			return go.GetComponent(t) ?? (nt == null ? null : AddComponent(go, nt));
		}
		if (!prefab && t != typeof(GameObject))
		{
			Component[] all = listed.Where(x => x != null && t.IsInstanceOfType(x)).ToArray();
			Component found = owner.GetComponent(t) ?? (all.Length == 1 && t != typeof(UIText) || IsSingleton(t) ? all.FirstOrDefault() : null);
			if (found != null)
				return found;
		}
		Type ct = t == typeof(GameObject) ? t : Concrete(t);
		if (ct == null || depth >= MaxDepth)
			return null;
		string path;
		if (!Paths.TryGetValue(key, out path))
			path = name;
		Transform parent = owner.transform;
		string[] parts = path.Split('/');
		for (int i = 0; i < parts.Length - 1; i++)
			parent = parent.Find(parts[i]) ?? ((GameObject)Make(parent, parts[i], null, 99)).transform;
		bool button = ct == typeof(GameObject) && name.IndexOf("button", StringComparison.OrdinalIgnoreCase) >= 0;
		object made = Make(parent, parts[parts.Length - 1], button ? typeof(Button) : ct == typeof(GameObject) ? null : ct, depth + 1);
		go = made as GameObject ?? ((Component)made).gameObject;
		if (button)
			made = go;
		if (prefab)
			EngineHost.MakePrefab(go);
		return made;
	}

	static object Make(Transform parent, string name, Type t, int depth)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		if (t == null)
			return go;
		Component c = AddComponent(go, t);
		if (depth < MaxDepth)
			FillAll(go, depth);
		return c;
	}

	static bool IsSingleton(Type t)
	{
		for (; t != null; t = t.BaseType)
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(ManualSingleton<>) || t.GetGenericTypeDefinition() == typeof(AutoSingleton<>)))
				return true;
		return false;
	}

	static Type Concrete(Type t)
	{
		Type c;
		if (concrete.TryGetValue(t, out c))
			return c;
		if (!t.IsAbstract && !t.ContainsGenericParameters)
			return t;
		if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
			return null;
		Type[] subs = game.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters).ToArray();
		return concrete[t] = subs.Length == 1 ? subs[0] : null;
	}
}
