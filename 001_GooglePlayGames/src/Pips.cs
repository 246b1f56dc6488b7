using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of Count page dots, the one at SelectedIndex drawn with SelectedSprite.
/// </summary>
public class Pips : PooledList<Image>
{
	public Image PipPrefab;
	public Sprite SelectedSprite;
	public Sprite DeselectedSprite;
	public int Count;
	public int SelectedIndex;

	protected override Image GetPrefab()
	{
		return PipPrefab;
	}

	protected override void Rebuild()
	{
		DiscardAll();
		for (int i = 0; i < Count; i++)
			NextPooledItem();
		RefreshSprites();
	}

	public void RefreshSprites()
	{
		int i = 0;
		foreach (Image pip in GetUsedObjects())
			pip.sprite = i++ == SelectedIndex ? SelectedSprite : DeselectedSprite;
	}
}
