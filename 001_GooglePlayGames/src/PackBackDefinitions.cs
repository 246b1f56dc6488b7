using UnityEngine;
using privivan.gameLobbyLib;

/// <summary>
/// The art of each pack quality is a PackBackDefinition asset named after the quality in
/// Resources/PackBackDefinitions.
/// </summary>
public static class PackBackDefinitions
{
	public static PackBackDefinition GetPack(PrizePackQuality quality)
	{
		return Resources.Load<PackBackDefinition>("PackBackDefinitions/" + quality);
	}
}
