/*
 * Fills a pooled list with one Image per sprite in the "Avatars" resource group and focuses the
 * swipe control on the first item. The sprites are fetched on the first rebuild and reused; each
 * rebuild discards all items before refilling.
 */
using UnityEngine;

public class ManagerAvatarsTable : PooledList<UnityEngine.UI.Image> 
{
	public UnityEngine.UI.Image ItemPrefab;
	public SwipeController SwipeController;

	Sprite[] sprites;

	protected override UnityEngine.UI.Image GetPrefab()
    {
		return ItemPrefab;
	}

	void Start() 
	{
		RequestRebuild();
	}

	protected override void Rebuild()
    {
		if (sprites == null || sprites.Length == 0)
			sprites = ManualSingleton<ResourceSprites>.Instance.GetAll("Avatars");

		DiscardAll();

		for (int i = 0; i < sprites.Length; i++) 
		{
			UnityEngine.UI.Image item = NextPooledItem();
			item.sprite = sprites[i];
		}

		this.SwipeController.FocusOn(0, true);
	}
}
