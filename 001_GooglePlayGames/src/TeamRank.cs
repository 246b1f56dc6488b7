/*
 * Displays a user rank from 1 to 16 as a number, a localised name, a tint colour and an icon
 * loaded asynchronously. Its static helpers let other views reuse the sprite path, the colours and
 * the names.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using privivan.gameLobbyLib;

public class TeamRank : TableViewCell
{
	public Image Icon;
	public UIText UINumber;
	public UIText UIName;
	public Graphic Color;

	public void Show(User user)
	{
		Show(user.GetRankInt());
	}

	public static void LoadRankSprite(Image image, int rank)
	{
		AsyncSpriteLoader.Load("Ranks/" + rank, image);
	}

	public static Color GetRankColor(int rankInt)
	{
		// Out-of-range ranks are clamped, so 0 uses the first colour and 20 the last.
		return RankColors[Mathf.Clamp(rankInt, 1, 16) - 1];
	}

	public void Show(int rankInt)
	{
		// Clamping keeps the RankColors index in 0..15 and the text keys in RANK_1..RANK_16.
		rankInt = Mathf.Clamp(rankInt, 1, 16);
		string rankString = rankInt.ToString();

		if (UINumber != null) UINumber.text = rankString;
		if (UIName != null)
		{
			UIName.text = Language.Get("RANK_" + rankString);
			UIName.color = RankColors[rankInt - 1];
		}
		if (Icon != null)
		{
			LoadRankSprite(Icon, rankInt);
		}
		if( Color != null )
		{
			Color.color = RankColors[rankInt-1];
		}
	}

	public static string GetRankName(int rank)
	{
		// Unlike Show, this does not clamp the rank.
		return Language.Get("RANK_" + rank);
	}

	/// <summary>
	/// One colour per rank at index rank - 1: rank 1 has its own, ranks 2 to 5, 6 to 10 and 11 to
	/// 15 share one colour each, and rank 16 has its own.
	/// </summary>
	private static readonly Color[] RankColors = new Color[16]
	{
		new Color32(176, 255, 51, 255),
		new Color32(255, 220, 46, 255),
		new Color32(255, 220, 46, 255),
		new Color32(255, 220, 46, 255),
		new Color32(255, 220, 46, 255),
		new Color32(53, 144, 242, 255),
		new Color32(53, 144, 242, 255),
		new Color32(53, 144, 242, 255),
		new Color32(53, 144, 242, 255),
		new Color32(53, 144, 242, 255),
		new Color32(103, 54, 143, 255),
		new Color32(103, 54, 143, 255),
		new Color32(103, 54, 143, 255),
		new Color32(103, 54, 143, 255),
		new Color32(103, 54, 143, 255),
		new Color32(234, 71, 83, 255)
	};
}
