/*
 * Fills one row of the selected-player attribute table. SetData takes a section and a row index,
 * turns the index into that section's attribute enum, and writes the localized attribute name and
 * the selected player's value into the row's text components. Alternate rows get a visible
 * background. ApplySelectedStyle and ApplyDeselectedStyle restyle the row's texts, using the
 * normal style for the state and name and the bold style for the value.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// リストセルです。
/// </summary>
public class SelectedPlayerAttributesTableRow : TableViewCell
{
	public UIText UIState;

	[SerializeField]
	private Text	State;
	public UIText UIName;

	[SerializeField]
	private Text	Name;
	public UIText UIValue;

	[SerializeField]
	private Text	Value;
	public Image Background;

	/// <summary>
	/// Each UI reference is checked for null, so a row prefab that lacks one still fills the rest.
	/// The background is enabled only for odd indices, which gives stripes: index 0 plain, 1
	/// shaded, 2 plain.
	/// </summary>
	public void SetData( SelectedPlayerAttributesTable.Sections section , int itemIndex )
	{
		if ( UIName != null )
		{
			UIName.text = this.GetItemName( section , itemIndex );
		}
		if ( UIValue != null )
		{
			UIValue.text = this.GetItemValue( section , itemIndex );
		}
		if ( Background != null )
		{
			Background.enabled = itemIndex % 2 == 1;
		}
	}

	/// <summary>
	/// The index is cast to the enum of that section's attribute cell type, so row 3 in Defending
	/// names the Defending attribute whose value is 3. A section outside the five cases gets the
	/// NOT_APPLICABLE text.
	/// </summary>
	private string GetItemName( SelectedPlayerAttributesTable.Sections section , int itemIndex )
	{
		switch ( section )
		{
		case SelectedPlayerAttributesTable.Sections.Attacking:
			return Language.GetEnum( (SquadPlayerAttackingAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Defending:
			return Language.GetEnum( (SquadPlayerDefendingAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Skill:
			return Language.GetEnum( (SquadPlayerSkillAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Physical:
			return Language.GetEnum( (SquadPlayerPhysicalAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Goalkeeping:
			return Language.GetEnum( (SquadPlayerGoalkeepingAttributeCell.Attributes)itemIndex );
		}
		return Language.Get( "NOT_APPLICABLE" );
	}

	private string GetItemValue( SelectedPlayerAttributesTable.Sections section , int itemIndex )
	{
		// The player is read from the shared selection on every call instead of being passed in,
		// so the values follow whichever player is selected when SetData runs.
		Player player = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer;
		switch ( section )
		{
		case SelectedPlayerAttributesTable.Sections.Attacking:
			return SquadPlayerAttackingAttributeCell.GetText( player , (SquadPlayerAttackingAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Defending:
			return SquadPlayerDefendingAttributeCell.GetText( player , (SquadPlayerDefendingAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Skill:
			return SquadPlayerSkillAttributeCell.GetText( player , (SquadPlayerSkillAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Physical:
			return SquadPlayerPhysicalAttributeCell.GetText( player , (SquadPlayerPhysicalAttributeCell.Attributes)itemIndex );
		case SelectedPlayerAttributesTable.Sections.Goalkeeping:
			return SquadPlayerGoalkeepingAttributeCell.GetText( player , (SquadPlayerGoalkeepingAttributeCell.Attributes)itemIndex );
		}
		return Language.Get( "NOT_APPLICABLE" );
	}

	/// <summary>
	/// Both providers must be non-null whenever UIState or UIName is set, because their styles are
	/// used without checks.
	/// </summary>
	public void ApplySelectedStyle( SelectableStyleProvider normalStyleProvider , SelectableStyleProvider boldStyleProvider )
	{
		if ( UIState != null )
		{
			normalStyleProvider.SelectedTextStyle.Apply( UIState.gameObject , false );
		}
		if ( UIName != null )
		{
			normalStyleProvider.SelectedTextStyle.Apply( UIName.gameObject , false );
		}
		if ( UIValue != null )
		{
			boldStyleProvider.SelectedTextStyle.Apply( UIValue.gameObject , false );
		}
	}

	public void ApplyDeselectedStyle( SelectableStyleProvider normalStyleProvider , SelectableStyleProvider boldStyleProvider )
	{
		if ( UIState != null )
		{
			normalStyleProvider.DeselectedTextStyle.Apply( UIState.gameObject , false );
		}
		if ( UIName != null )
		{
			normalStyleProvider.DeselectedTextStyle.Apply( UIName.gameObject , false );
		}
		if ( UIValue != null )
		{
			boldStyleProvider.DeselectedTextStyle.Apply( UIValue.gameObject , false );
		}
	}
}
