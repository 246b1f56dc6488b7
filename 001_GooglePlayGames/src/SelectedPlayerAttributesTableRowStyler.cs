/*
 * Keeps an attribute section's look in step with the Toggle on the same GameObject. Start hooks
 * the toggle's value-changed event and applies the style for its current state once. After that,
 * each change calls Select or Deselect. Both restyle the child attribute table's rows, the state
 * marker, the title and the stat, and they set the marker to "-" when on and "+" when off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// プレイヤー属性テーブル選択時スタイラーです。
/// </summary>
public class SelectedPlayerAttributesTableRowStyler : MonoBehaviour
{
	public SelectableStyleProvider NormalStyleProvider;

	public SelectableStyleProvider BoldStyleProvider;
	public UIText UIState;

	[SerializeField]
	private Text	State;
	public GameObject Title;
	public GameObject Stat;

	private Toggle toggle;

	void Start()
	{
		// Requires a Toggle on this GameObject, because without one the next line throws.
		toggle = this.GetComponent<Toggle>();
		toggle.onValueChanged.AddListener( OnValueChanged );
		if ( toggle.isOn )
		{
			Select();
		}
		else
		{
			Deselect();
		}
	}

	/// <summary>
	/// 選択時です。
	/// </summary>
	private void Select()
	{
		// The table is looked up on every call, so one added under this object later is still
		// restyled. When none is found, only the marker, title and stat are styled.
		SelectedPlayerAttributesTable table = this.GetComponentInChildren<SelectedPlayerAttributesTable>();
		if ( table != null )
		{
			table.ApplySelectedStyle( NormalStyleProvider , BoldStyleProvider );
		}
		if ( BoldStyleProvider.SelectedTextStyle != null )
		{
			BoldStyleProvider.SelectedTextStyle.Apply( UIState.gameObject , false );
		}
		UIState.text = "-";
		if ( BoldStyleProvider.SelectedTextStyle != null )
		{
			BoldStyleProvider.SelectedTextStyle.Apply( this.Title , false );
		}
		if ( BoldStyleProvider.SelectedTextStyle != null )
		{
			BoldStyleProvider.SelectedTextStyle.Apply( this.Stat , false );
		}
	}

	/// <summary>
	/// 非選択時です。
	/// </summary>
	private void Deselect()
	{
		SelectedPlayerAttributesTable table = this.GetComponentInChildren<SelectedPlayerAttributesTable>();
		if ( table != null )
		{
			table.ApplyDeselectedStyle( NormalStyleProvider , BoldStyleProvider );
		}
		if ( NormalStyleProvider.DeselectedTextStyle != null )
		{
			NormalStyleProvider.DeselectedTextStyle.Apply( UIState.gameObject , false );
		}
		UIState.text = "+";
		if ( NormalStyleProvider.DeselectedTextStyle != null )
		{
			NormalStyleProvider.DeselectedTextStyle.Apply( this.Title , false );
		}
		// Stat keeps the bold provider in both states, while the title switches between bold and
		// normal.
		if ( BoldStyleProvider.DeselectedTextStyle != null )
		{
			BoldStyleProvider.DeselectedTextStyle.Apply( this.Stat , false );
		}
	}

	/// <summary>
	/// 値が変更された時です。
	/// </summary>
	/// <param name="enabled">Enabled.</param>
	private void OnValueChanged( bool enabled )
	{
		if ( enabled )
		{
			Select();
		}
		else
		{
			Deselect();
		}
	}
}
