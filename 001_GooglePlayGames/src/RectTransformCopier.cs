using UnityEngine;

/// <summary>
/// Keeps this rect in line with TransformToCopy: its x position and width when CopyX is set.
/// </summary>
public class RectTransformCopier : MonoBehaviour
{
	public RectTransform TransformToCopy;
	public bool CopyX;

	void LateUpdate()
	{
		if (TransformToCopy == null || !CopyX)
			return;
		RectTransform rt = (RectTransform)transform;
		Vector3 position = rt.position;
		position.x = TransformToCopy.position.x;
		rt.position = position;
		rt.sizeDelta = new Vector2(TransformToCopy.rect.width, rt.sizeDelta.y);
	}
}
