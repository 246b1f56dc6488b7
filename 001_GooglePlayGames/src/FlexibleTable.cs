using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Lays out direct children as rows or columns by setting their anchors, and splits each child's
/// own children along the other axis. Sizes come from weights, not from the children's preferred
/// sizes.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class FlexibleTable : UIBehaviour, ILayoutController, ILayoutGroup
{
	public enum ItemTypes
	{
		Row = 0,
		Column = 1
	}

	/// <summary>
	/// The type of items that should be laid out, either rows or columns.
	/// </summary>
	public ItemTypes ItemType;

	/// <summary>
	/// The default weight to apply to items in every position if no overriding value is provided
	/// by the "DefinedItemWeights" array. This value should be positive. The weight of an item effectively
	/// controls the fraction of the available space it takes up when laid out.
	/// </summary>
	public float DefaultItemWeight = 0.1f;

	/// <summary>
	/// An array of weight values to apply to each item respectively. If the length of the array is shorter than the
	/// actual number of children items, each item after the bounds of the array will be given the value
	/// "DefaultItemWeight". The weight of an item effectively controls the fraction of the available space it
	/// takes up when laid out.
	/// </summary>
	public float[] DefinedItemWeights;

	/// <summary>
	/// The default weight to apply to children in every position if no overriding value is provided
	/// by the "DefinedChildWeights" array. This value should be positive. The weight of a child effectively
	/// controls the fraction of the available space it takes up when laid out.
	/// </summary>
	public float DefaultChildWeight = 0.333f;

	/// <summary>
	/// An array of weight values to apply to each child respectively. If the length of the array is shorter than the
	/// actual number of children items, each child after the bounds of the array will be given the value
	/// "DefaultChildWeight". The weight of a child effectively controls the fraction of the available
	/// space it takes up when laid out.
	/// </summary>
	public float[] DefinedChildWeights;

	/// <summary>
	/// The weight of margin between items.
	/// </summary>
	public float ItemMarginWeight;

	/// <summary>
	/// The weight of margin between children.
	/// </summary>
	public float ChildMarginWeight;

	/// <summary>
	/// The maximum fraction of the total weight that can be applied to the space between item groups.
	/// </summary>
	public float MaxItemMarginFraction = 1f;

	/// <summary>
	/// The minimum fraction of the total weight that will be applied to the space between item groups.
	/// </summary>
	public float MinItemMarginFraction = 0f;

	/// <summary>
	/// The maximum fraction of the total weight that can be applied to the space between children in a group.
	/// </summary>
	public float MaxChildMarginFraction = 1f;

	/// <summary>
	/// The minimum fraction of the total weight that will be applied to the space between children in a group.
	/// </summary>
	public float MinChildMarginFraction = 0f;

	/// <summary>
	/// The maximum fraction of the total weight that can be applied to an item.
	/// </summary>
	public float MaxItemFraction = 1f;

	/// <summary>
	/// The minimum fraction of the total weight that can be applied to an item.
	/// </summary>
	public float MinItemFraction = 0f;

	/// <summary>
	/// The maximum fraction of the total weight that can be applied to a child.
	/// </summary>
	public float MaxChildFraction = 1f;

	/// <summary>
	/// The minimum fraction of the total weight that will be applied to a child.
	/// </summary>
	public float MinChildFraction = 0f;

	/// <summary>
	/// The total amount of weight to apply to the available size. This number should always be positive.
	/// A value of 100 means that every 1 unit of weight applied to an item or child results
	/// in that element taking up 1 percent of the available space.
	/// </summary>
	public float FillWeight = 100f;

	/// <summary>
	/// If true, the table will ignore any inactive items when laying out the elements.
	/// </summary>
	public bool IgnoreInactiveItems = true;

	/// <summary>
	/// If true, PerformLayout will be called whenever a SetLayout method is called in Runtime
	/// </summary>
	public bool AutoPerformLayout = true;

	/// <summary>
	/// Assigned again at the start of every PerformLayout, so the private helpers are only valid
	/// after a layout pass has run.
	/// </summary>
	[NonSerialized]
	private RectTransform rectTransform;

	/// <summary>
	/// Performs a layout calculation of all the children, with settings provided by the
	/// DefaultItemWeight, DefaultChildWeight, ItemMarginWeight, ChildMarginWeight,
	/// DefinedItemWeights and DefinedChildWeights properties.
	/// </summary>
	public void PerformLayout()
	{
		rectTransform = GetComponent<RectTransform>();

		// An item's fraction is its weight divided by FillWeight. For example, a weight of 25 with
		// a FillWeight of 100 takes 0.25 of the space.
		float totalWeight = FillWeight;
		// Child fractions are taken relative to the widest group, counting its margins, so that
		// group fills its item exactly. Three children at 0.333 with a margin weight of 0.5 give
		// 0.999 + 1.0 = 1.999.
		float totalChildWeight = CalculateMaxTotalChildrenWeight();

		// Calculate margin fractions
		float itemMarginFraction = Mathf.Clamp(ItemMarginWeight / totalWeight, MinItemMarginFraction, MaxItemMarginFraction);
		float childMarginFraction = Mathf.Clamp(ChildMarginWeight / totalChildWeight, MinChildMarginFraction, MaxChildMarginFraction);

		// Get total amount of children
		int numChildren = rectTransform.childCount;

		float currentPos = 0;
		for (int i = 0; i < numChildren; i++)
		{
			// Default values
			float itemWeight = DefaultItemWeight;

			// Make sure the item's index is not outside of the array bounds
			if (i < DefinedItemWeights.Length && DefinedItemWeights[i] >= 0)
			{
				itemWeight = DefinedItemWeights[i];
			}

			// Get the child object
			RectTransform group = (RectTransform) rectTransform.GetChild(i);
			// Make sure we're not ignoring inactive items
			if (IgnoreInactiveItems)
			{
				// Skip any inactive objects
				while (!group.gameObject.activeSelf)
				{
					// Skipped inactive children keep their old anchors and do not advance the
					// position. The loop returns once only inactive children remain.
					i++;
					if (i >= numChildren) return;
					group = (RectTransform) rectTransform.GetChild(i);
					// The weight is the one of the child laid out, not of the skipped one.
					itemWeight = i < DefinedItemWeights.Length && DefinedItemWeights[i] >= 0 ? DefinedItemWeights[i] : DefaultItemWeight;
				}
			}

			// Get the amount of sub children
			int numSubChildren = group.childCount;

			// Sets up everything inside an item
			float currentChildPos = 0;
			for (int j = 0; j < numSubChildren; j++)
			{
				float childWeight = DefaultChildWeight;
				if (j < DefinedChildWeights.Length)
				{
					childWeight = DefinedChildWeights[j];
				}

				float childFraction = Mathf.Clamp(childWeight / totalChildWeight, MinChildFraction, MaxChildFraction);

				RectTransform child = (RectTransform) group.GetChild(j);
				// Offsets are zeroed so the anchors alone define each rect.
				child.offsetMin = Vector2.zero;
				child.offsetMax = Vector2.zero;
				// Cross-axis anchors 0 and 1 make every child span the full width or height of its
				// group.
				child.anchorMin = GetAnchor(0, currentChildPos);
				child.anchorMax = GetAnchor(1, currentChildPos + childFraction);

				currentChildPos += childFraction + childMarginFraction;
			}

			float fraction = Mathf.Clamp(itemWeight / totalWeight, MinItemFraction, MaxItemFraction);

			group.offsetMin = Vector2.zero;
			group.offsetMax = Vector2.zero;
			// Items are placed from the far end backwards. With a fraction of 0.25 and a margin of
			// 0.05, the first item spans 0.75 to 1 and the next one ends at 0.70.
			group.anchorMin = GetAnchor(1 - currentPos - fraction, 0);
			group.anchorMax = GetAnchor(1 - currentPos, 1);

			currentPos += fraction + itemMarginFraction;
		}
	}

	/// <summary>
	/// Sums the defined weights, the default weight for every child beyond the array, and one
	/// margin between each pair of children.
	/// </summary>
	private float CalculateTotalItemsWeight()
	{
		float total = 0;

		foreach (var itemWeight in DefinedItemWeights)
		{
			total += itemWeight;
		}

		int numChildren = rectTransform.childCount;
		if (numChildren > DefinedItemWeights.Length)
		{
			total += DefaultItemWeight * (numChildren - DefinedItemWeights.Length);
		}

		total += ItemMarginWeight * (numChildren - 1);

		return total;
	}

	private float CalculateMaxTotalChildrenWeight()
	{
		float total = 0;

		foreach (var childWeight in DefinedChildWeights)
		{
			total += childWeight;
		}

		int maxChildren = FindMaxChildren();
		if (maxChildren > DefinedChildWeights.Length)
		{
			total += DefaultChildWeight * (maxChildren - DefinedChildWeights.Length);
		}

		// Margins sit only between children, so n children have n - 1 margins.
		total += ChildMarginWeight * (maxChildren - 1);

		return total;
	}

	/// <summary>
	/// Counts inactive groups and inactive children as well.
	/// </summary>
	private int FindMaxChildren()
	{
		int max = 0;
		for (int i = 0; i < rectTransform.childCount; i++)
		{
			RectTransform group = (RectTransform) rectTransform.GetChild(i);
			if (group.childCount > max)
			{
				max = group.childCount;
			}
		}
		return max;
	}

	private Vector2 GetOffset(float x, float y)
	{
		Vector2 fraction = GetAnchor(x, y);
		return new Vector2(fraction.x * Screen.width, fraction.y * Screen.height);
	}

	/// <summary>
	/// x is the position across the children's axis and y the position along it. Row swaps them so
	/// rows stack on Y and their children run on X. Any other ItemType gives zero.
	/// </summary>
	private Vector2 GetAnchor(float x, float y)
	{
		switch (ItemType)
		{
			// A row contains children on the X axis
			case ItemTypes.Row:
				return new Vector2(y, x);
			// A column contains children on the Y axis
			case ItemTypes.Column:
				return new Vector2(x, y);
			default:
				return Vector2.zero;
		}
	}

	/// <summary>
	/// All four layout callbacks rerun the full layout, but only in play mode, so in the editor
	/// layout happens only when PerformLayout is called directly.
	/// </summary>
	public void SetLayoutHorizontal()
	{
		if (Application.isPlaying && AutoPerformLayout)
		{
			PerformLayout();
		}
	}

	public void SetLayoutVertical()
	{
		if (Application.isPlaying && AutoPerformLayout)
		{
			PerformLayout();
		}
	}

	public void CalculateLayoutInputHorizontal()
	{
		if (Application.isPlaying && AutoPerformLayout)
		{
			PerformLayout();
		}
	}

	public void CalculateLayoutInputVertical()
	{
		if (Application.isPlaying && AutoPerformLayout)
		{
			PerformLayout();
		}
	}
}
