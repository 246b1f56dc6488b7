using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shine swept across a box: Set places it over the box, Ratio (0 to 1) is its strength and
/// shineSpeed how fast it sweeps, in boxes per second.
/// </summary>
public class BoxShine : MonoBehaviour
{
	public float shineSpeed = 1;
	public float Ratio;

	float sweep;

	public void Set(RectTransform box)
	{
		RectTransform rt = (RectTransform)transform;
		rt.position = box.position;
		rt.sizeDelta = box.rect.size;
	}

	void Update()
	{
		sweep = Mathf.Repeat(sweep + shineSpeed * Time.deltaTime, 1);
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color c = graphic.color;
			c.a = Mathf.Clamp01(Ratio) * Mathf.Sin(sweep * Mathf.PI);
			graphic.color = c;
		}
	}
}
