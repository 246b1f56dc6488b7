// Stand-in for TextMesh Pro (TMPro): text components that hold their text; nothing is drawn.
using System.Linq;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Left = 513, Right = 516
    }

    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [UnityEngine.SerializeField] protected string m_text = "";
        public float fontSize = 36f;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }

        /// <summary>Rough measure without a font: half the font size per character of the longest line.</summary>
        public float preferredWidth { get { return m_text.Split('\n').Max(l => l.Length) * fontSize * 0.5f; } }

        /// <summary>No mesh is built here.</summary>
        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
