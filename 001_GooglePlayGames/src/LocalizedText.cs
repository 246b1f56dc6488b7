/*
 * Fills a text component once, at Start, with the language string for Key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
  public string Key;
  
  // Use this for initialization
  private void Start()
  {
    UIText text = GetComponent<UIText>();
    // A UIText, when present, takes priority over the required Text.
    if(text != null)
    {
      text.Text = Language.Get(Key);
    }
    else
    {
      GetComponent<Text>().text = Language.Get(Key);
    }
  }
}
