/*
 * Pooled list that lays out the prize cards and runs the reveal in a coroutine. When
 * animationState is set, it opens the pack, spawns the cards stacked by negative spacing, fans
 * them out, then reveals and glows them before showing Back. It then clears animationState, so
 * later rebuilds show the final state at once. Rebuild requests are ignored while a reveal runs,
 * and OnDisable stops the reveal.
 */
using UnityEngine;
using privivan;
using privivan.gameLobbyLib;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PrizePackResultTable : PooledList<PrizePackResultItem> {
	public PrizePackQuality quality;
	public PrizePackResultItem ItemPrefab;

	public Animator PackAnim;
	public PrizeList PrizeList;
	public HorizontalLayoutGroup layout;
	
	public float FanDuration = 1.5f;
	public string animationState;
	
	float space;
	
	public void OnEnable()
	{
		RequestRebuild();
	}
	
	public void BeforeShow()
	{
		PackAnim.gameObject.SetActive(false);
	}
	
	protected override PrizePackResultItem GetPrefab()
	{
		return ItemPrefab;
	}
	
	Coroutine Revealing;
	
	protected override void Rebuild()
	{
		// Ignores rebuilds during a reveal, so cards are not discarded in the middle of the
		// animation.
		if (Revealing != null) return;
		
		DiscardAll();
		Revealing = StartCoroutine(Reveal());
	}
	
	void OnDisable()
	{
		if (Revealing != null)
		{
			StopCoroutine(Revealing);
			Revealing = null;
		}			
	}
	
	IEnumerator Reveal()
	{
		// Set through PrizePackResultDialog.SetPrizeList; when it is null, the instant branch
		// below runs.
		if (animationState != null)
		{
			PackAnim.Play("ClosePack");
			yield return new WaitForSeconds(1.0f);
			
			PackAnim.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.1f);

			PackAnim.Play(animationState);

			if (PrizeList != null && PrizeList.List != null)
			{
				foreach (Prize prize in PrizeList.List)
				{
					RevealOne(prize);
				}
			}
		
			// With a minWidth of 200, a spacing of -200 stacks every card on the same spot.
			layout.spacing = space;
			
			yield return new WaitForSeconds(2.5f);
			
			float t = 0;
			while (t < FanDuration)
			{
				t += Time.deltaTime;
				if (t > FanDuration)
				{
					t = FanDuration;
				}
				// Eases the spacing from -minWidth to 0 over FanDuration, spreading the cards out.
				layout.spacing = Mathf.SmoothStep(space, 0.0f, t / FanDuration);
				yield return new WaitForEndOfFrame();
			}
			
			IEnumerable<PrizePackResultItem> packs = GetUsedObjects();
			foreach (PrizePackResultItem item in packs)
			{
				item.playerAnimator.Play("PlayerCardReveal");
			}
			
			float glowDuration = 0.5f;
			foreach (PrizePackResultItem item in packs)
			{
				item.DoGlow(glowDuration);
			}
			yield return new WaitForSeconds(glowDuration);
			
			ManualSingleton<NavigationMenuBar>.Instance.ShowBack();
			// Clearing the state means that re-enabling the table shows the revealed cards without
			// the animation.
			animationState = null;
		}
		else
		{
			PackAnim.gameObject.SetActive(false);
			ManualSingleton<NavigationMenuBar>.Instance.ShowBack();
			
			if (PrizeList != null && PrizeList.List != null)
			{
				foreach (Prize prize in PrizeList.List)
				{
					PrizePackResultItem prizeItem = RevealOne(prize);
					prizeItem.playerAnimator.Play("PlayerCardRevealed");
					prizeItem.DoGlow(0);
				}
			}
			
			layout.spacing = 0;
			
			yield return null;
		}
		
		// Lets the next Rebuild start a new reveal.
		Revealing = null;
	}

	PrizePackResultItem RevealOne(Prize prize)
	{
		PrizePackResultItem item = NextPooledItem();
		item.Set(prize, quality);

		LayoutElement element = item.GetComponent<LayoutElement>();

		// The spacing used for stacking comes from the width of the last card revealed.
		space = -element.minWidth;
		
		return item;
	}
}
