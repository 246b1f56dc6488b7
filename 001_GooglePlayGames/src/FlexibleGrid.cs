/*
 * Lays out each child of this RectTransform as a grid cell by setting its anchors to fractions of
 * the parent rect. PerformLayout does the work, and the layout callbacks call it only during play
 * when AutoPerformLayout is set. Children fill cells in child order, row by row, and Style chooses
 * whether extra rows or extra columns are added when children outnumber Rows times Columns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class FlexibleGrid : UIBehaviour, ILayoutController, ILayoutGroup
{
	public enum Styles {
		OverflowRows,
		OverflowColumns
	}

	public Styles Style;
	public int Rows = 2;
	public int Columns = 3;
	public float RowMargin;
	public float ColumnMargin;
	public float PaddingBottom;
	public float PaddingLeft;
	public float PaddingRight;
	public float PaddingTop;
	public bool ReverseRows;
	public bool ReverseColumns;
	public bool AutoPerformLayout = true;

	public void PerformLayout() {
		var rectTransform = GetComponent<RectTransform>();
		// Clamping keeps both counts at least 1, so the size divisions never divide by zero, and
		// the clamped values stay in the fields.
		Rows = Mathf.Clamp(Rows, 1, int.MaxValue);
		Columns = Mathf.Clamp(Columns, 1, int.MaxValue);
		
		// Margins and padding are fractions of the parent rect, not pixels. For example, Columns =
		// 3 and ColumnMargin = 0.02 give a column step of 0.34.
		float columnSize = (1f + ColumnMargin) / Columns;
		float rowSize = (1f + RowMargin) / Rows;
		
		int rows = Rows;
		int columns = Columns;
		
		int requiredCells = Rows * Columns;
		switch (Style) {
		case Styles.OverflowRows:
			if (requiredCells < rectTransform.childCount) {
				// With Rows = 2, Columns = 3 and 7 children, this gives ceil(7 / 3) = 3 rows.
				rows = Mathf.CeilToInt(rectTransform.childCount / (float)Columns);
			}
			break;

		case Styles.OverflowColumns:
			if (requiredCells < rectTransform.childCount) {
				columns = Mathf.CeilToInt(rectTransform.childCount / (float)Rows);
			}
			break;
		}

		int childIndex = 0;
		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < columns; c++) {
				if (childIndex >= rectTransform.childCount) {
					break;
				}

				int indexR = ReverseRows? (Columns - c - 1) : c;
				// By default the first loop row gets the highest vertical index, so children fill
				// from the top of the rect down.
				int indexC = ReverseColumns ? r : (Rows - r - 1);

				var child = (RectTransform)rectTransform.GetChild(childIndex);
				// Zero offsets make the child fill its anchor box exactly, and taking the margin
				// off anchorMax leaves the gap, so a 0.34 step with a 0.02 margin gives a
				// 0.32-wide cell.
				child.offsetMin = Vector2.zero;
				child.offsetMax = Vector2.zero;
                child.anchorMin = new Vector2(columnSize * indexR + PaddingLeft, rowSize * indexC + PaddingBottom);
				child.anchorMax = new Vector2(columnSize * (indexR + 1) - ColumnMargin - PaddingRight, rowSize * (indexC + 1) - RowMargin - PaddingTop);

				childIndex++;
			}
		}
	}

	public void SetLayoutHorizontal() {
		if (Application.isPlaying && AutoPerformLayout) {
			PerformLayout();
		}
	}

	public void SetLayoutVertical() {
		if (Application.isPlaying && AutoPerformLayout) {
			PerformLayout();
		}
	}

	public void CalculateLayoutInputHorizontal() {
		if (Application.isPlaying && AutoPerformLayout) {
			PerformLayout();
		}
	}

	public void CalculateLayoutInputVertical() {
		if (Application.isPlaying && AutoPerformLayout) {
			PerformLayout();
		}
	}
}
