/*
 * Shows the result of opening a prize pack. Before showing, it resets the result table and
 * refreshes the badge, avatar and prize pack services; after showing, it hides the navigation bar.
 * SetPrizeList picks the artwork for the pack quality and hands the prizes and animation state to
 * the table.
 */
using UnityEngine;
using privivan;
using privivan.gameLobbyLib;

public class PrizePackResultDialog : Dialog<PrizePackResultDialog> {
	public PrizePackResultTable PrizeTable;

	protected override DialogDisplayStyles DisplayStyle {
		get {
			return DialogDisplayStyles.ShowHeader;
		}
	}

	protected override bool BeforeShow() {
		PrizeTable.BeforeShow();
		ManualSingleton<BadgeService>.Instance.Refresh();
		ManualSingleton<AvatarService>.Instance.Refresh();
		ManualSingleton<PrizePacksService>.Instance.Refresh();
		return base.BeforeShow();
	}

	protected override void AfterShow() {
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
	}

	[System.Serializable]
	public class GradeSpecifics
	{
		public SVGImporter.SVGAsset ballTop;
		public SVGImporter.SVGAsset ballBot;
		public SVGImporter.SVGAsset cardTop;
		public SVGImporter.SVGAsset cardBot;
		public string animationState;
	}
	
	public GradeSpecifics[] grades;
	/// <summary>
	/// Indexed by prize grade in PrizePackResultItem to tint each card's glow.
	/// </summary>
	public Color[] cardGradeColors;
	
	public SVGImporter.SVGImage cardTop;
	public SVGImporter.SVGImage cardBot;
	
	public SVGImporter.SVGImage ballTop;
	public SVGImporter.SVGImage ballBot;

	public void SetPrizeList(PrizeList prizeList, PrizePackQuality quality)
	{
		// Offset by one, so the quality value 0 uses grades[1]; the array needs one entry more
		// than the highest quality value.
		GradeSpecifics gradeInfo = grades[(int)quality + 1];
		PrizeTable.PrizeList = prizeList;
		ballTop.vectorGraphics = gradeInfo.ballTop;
		ballBot.vectorGraphics = gradeInfo.ballBot;
		
		cardTop.vectorGraphics = gradeInfo.cardTop;
		cardBot.vectorGraphics = gradeInfo.cardBot;
		
		PrizeTable.animationState = gradeInfo.animationState;
		PrizeTable.quality = quality;
	}
}
