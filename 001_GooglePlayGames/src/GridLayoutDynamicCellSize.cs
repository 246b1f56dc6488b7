/*
 * Recomputes the GridLayoutGroup cell size so the constrained axis exactly fills this rect
 * whenever inspector values change or the rect is resized.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(GridLayoutGroup))]
[ExecuteInEditMode]
public class GridLayoutDynamicCellSize : UIBehaviour
{

	#region Mono behaviour methods 

	private void OnValidate()
	{
		this.CalculateCellSize();
	}

	protected override void OnRectTransformDimensionsChange()
	{
		this.CalculateCellSize();
	}

	#endregion

	#region Main methods

	private void CalculateCellSize()
	{
		var r = this.GetComponent<RectTransform>();
		var l = this.GetComponent<GridLayoutGroup>();
		var s = l.cellSize;

		switch (l.constraint)
		{
			case GridLayoutGroup.Constraint.FixedColumnCount:
			{
				// Width minus padding and the gaps between columns is split evenly, e.g. width
				// 400, padding 10+10, spacing 5 and 3 columns gives (400-20-10)/3 ≈ 123.3.
				s.x = (r.rect.width - l.padding.left - l.padding.right - (l.spacing.x * (l.constraintCount - 1))) / l.constraintCount;
				break;
			}

			case GridLayoutGroup.Constraint.FixedRowCount:
			{
				s.y = (r.rect.height - l.padding.top - l.padding.bottom - (l.spacing.y * (l.constraintCount - 1))) / l.constraintCount;
				break;
			}
		}

		l.cellSize = s;
	}

	#endregion
}
