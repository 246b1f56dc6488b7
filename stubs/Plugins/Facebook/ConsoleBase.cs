// Stand-in for the Facebook SDK for Unity's example app: the IMGUI helpers of its screens. There
// is no immediate-mode GUI here: no button is ever pressed and fields keep their text.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public class ConsoleBase : MonoBehaviour
    {
        protected bool Button(string label)
        {
            return false;
        }

        protected void LabelAndTextField(string label, ref string text)
        {
        }
    }
}
