using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps the Text or TextMeshPro text on the same GameObject, so callers need not know which one
/// renders it. A GameObject with neither gets a Text.
/// </summary>
public class UIText : MonoBehaviour
{
	/// <summary>
	/// The component that draws the text, and its preferred width.
	/// </summary>
	public class TextRenderer
	{
		public Graphic TextRendererComponent;

		public float prefferedWidth
		{
			get
			{
				var tmp = TextRendererComponent as TMPro.TextMeshProUGUI;
				return tmp != null ? tmp.preferredWidth : ((Text)TextRendererComponent).preferredWidth;
			}
		}
	}

	public bool AllCaps;

	TextRenderer renderer;

	public TextRenderer textRenderer
	{
		get
		{
			if (renderer == null)
			{
				Graphic g = GetComponent<TMPro.TextMeshProUGUI>();
				if (g == null)
					g = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
				renderer = new TextRenderer { TextRendererComponent = g };
			}
			return renderer;
		}
	}

	public string text
	{
		get
		{
			var tmp = textRenderer.TextRendererComponent as TMPro.TextMeshProUGUI;
			return tmp != null ? tmp.text : ((Text)textRenderer.TextRendererComponent).text;
		}
		set
		{
			if (AllCaps && value != null)
				value = value.ToUpper();
			var tmp = textRenderer.TextRendererComponent as TMPro.TextMeshProUGUI;
			if (tmp != null)
				tmp.text = value;
			else
				((Text)textRenderer.TextRendererComponent).text = value;
		}
	}

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color color
	{
		get { return textRenderer.TextRendererComponent.color; }
		set { textRenderer.TextRendererComponent.color = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	/// <summary>
	/// Sets the text of the UIText on owner's GameObject.
	/// </summary>
	public static void SetText(Component owner, string value)
	{
		owner.GetComponent<UIText>().text = value;
	}
}
