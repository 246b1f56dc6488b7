/*
 * Shows progress toward a target as an image fill and a "progress/max" label, and clears the label
 * once the target is reached; for example, 3 of 10 fills 0.3 and reads "3/10".
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMatchProgressBar : MonoBehaviour {
    public Image ProgressBar;
    public UIText UIProgressAmountText;
    
    public void Show(int progress, int max)
    {
        if (ProgressBar != null)
        {
            ProgressBar.fillAmount = (float)progress / (float)max;
        }
        
        if (UIProgressAmountText != null)
        {
            if (progress >= max)
            {
                UIProgressAmountText.text = string.Empty;
            }
            else
            {
                UIProgressAmountText.text = progress.ToString() + "/" + max.ToString();
            }
            UIProgressAmountText.color = Color.white;
        }
    }
}
