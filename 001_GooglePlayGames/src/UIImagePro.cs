using UnityEngine.UI;

/// <summary>
/// The game's image component; an Image as far as the code uses it (sprite, fillAmount).
/// </summary>
public class UIImagePro : Image
{
}
