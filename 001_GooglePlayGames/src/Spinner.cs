/*
 * Animates a segmented spinner: every duration seconds the highlight moves to the next graphic,
 * which gets colors[1] while every other graphic gets colors[0], wrapping around after the last.
 */
using UnityEngine;
using UnityEngine.UI;


public class Spinner : MonoBehaviour
{
	public Color[] colors;
	public Graphic[] graphics;
	public float duration = 0.333f;

	private int pos = 0;

	private float timer = 0;

	private void Start()
	{
		UpdateSegments();
	}

	private void Update()
	{
		timer += Time.deltaTime;
		if (timer > duration)
		{
			timer -= duration;

			pos++;
			if (pos >= graphics.Length)
				pos = 0;
			
			UpdateSegments();
		}
	}

	private void UpdateSegments()
	{
		for (var i = 0; i < graphics.Length; i++)
			graphics[i].color = colors[(i != pos) ? 0 : 1];
	}
}
