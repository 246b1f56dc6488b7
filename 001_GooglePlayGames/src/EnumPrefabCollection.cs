using System;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Makes it really easy to display values of an enum
/// <example>
/// How to use:
/// - Add a new Component called [your enum]PrefabCollection
/// - Create CustomData for that Enum type
/// - Select one Enum type of your scene
/// - Fill your Prefabs with PrefabCollectionItems
/// - Listen to the <code>OnValueSelected</code> event, which fires when a value is being selected
/// </example>
/// </summary>
public abstract class EnumPrefabCollection<I> : IPrefabCollection<I>, IEnumPrefabCollection where I : EnumPrefabCollectionItem
{
	public SelectableStyleProvider StyleProvider;

	public UIText UICollectionNameText;
	[UnityEngine.SerializeField] private Text CollectionNameText;

	public UIText UISelectedNameText;
	[UnityEngine.SerializeField] private Text SelectedNameText;

	public UIText UISelectedDescriptionText;
	[UnityEngine.SerializeField] private Text SelectedDesciptionText;

	/// <summary>
	/// Subclasses return the enum type, and GetValues creates one item per value of that enum.
	/// </summary>
	protected abstract Type GetEnumType();

	/// <summary>
	/// Lets items reach the style provider through the untyped interface without knowing I.
	/// </summary>
	SelectableStyleProvider IEnumPrefabCollection.StyleProvider
	{
		get
		{
			return this.StyleProvider;
		}
	}

	public override void Default(object value)
	{
		base.Default(value);
	}

	/// <summary>
	/// base.Select sets SelectedValue, fires OnValueSelected and refreshes the items before the
	/// labels below are updated.
	/// </summary>
	public override void Select(object value)
	{
		base.Select(value);

		if (this.UICollectionNameText != null)
		{
			// The collection title is looked up by the enum type name in upper case.
			this.UICollectionNameText.text = Language.Get(GetEnumType().Name.ToUpper());
		}
		if (this.UISelectedNameText != null)
		{
			this.UISelectedNameText.text = Language.GetEnum(this.SelectedValue);
		}
		if (this.UISelectedDescriptionText != null)
		{
			// The same lookup as the selected name, with the extra "DESCRIPTION" argument.
			this.UISelectedDescriptionText.text = Language.GetEnum(this.SelectedValue, "DESCRIPTION");
		}
	}

	protected override IEnumerable GetValues()
	{
		return Enum.GetValues(GetEnumType());
	}

	protected override void OnItemCreated(I item)
	{
		// Runs before the item's first SetValue, so its first Refresh already has an owner.
		item.OwnerCollection = this;
	}

	#region explicit implementation
	/// <summary>
	/// Untyped access to the values for items, which only hold an IEnumPrefabCollection.
	/// </summary>
	object IEnumPrefabCollection.SelectedValue { get { return this.SelectedValue; } }
	object IEnumPrefabCollection.DefaultValue { get { return this.DefaultValue; } }
	#endregion
}

public abstract class EnumPrefabCollectionItem : IPrefabCollectionItem
{
	public IEnumPrefabCollection OwnerCollection;
}
