using UnityEngine.UI;

/// <summary>
/// Shows numbers with the digit sprites of Resources/Digits (0 to 9).
/// </summary>
public static class Digits
{
	/// <summary>
	/// Shows n (0 to 99) as two digits, e.g. 7 as 0 and 7.
	/// </summary>
	public static void SetTwoDigitNumber(Image units, Image tens, int n)
	{
		units.sprite = ManualSingleton<ResourceSprites>.Instance.GetSprite("Digits/" + (n % 10), true);
		tens.sprite = ManualSingleton<ResourceSprites>.Instance.GetSprite("Digits/" + (n / 10 % 10), true);
	}
}
