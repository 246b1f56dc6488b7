/*
 * Holds the visuals for one prize pack quality: SVG halves, card sprites and the name of an
 * opening animation state.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.Serialization;

public class PackBackDefinition : RenrivanObject<PackBackDefinition>
{
  public PrizePackQuality quality;

  public SVGImporter.SVGAsset ballTop;
  public SVGImporter.SVGAsset ballBot;
  public SVGImporter.SVGAsset cardTop;
  public SVGImporter.SVGAsset cardBot;

  /// <summary>
  /// Keeps data that was saved under the old name cardBack.
  /// </summary>
  [FormerlySerializedAs("cardBack")] public Sprite cardFront;
  public Sprite cardBackThumbnail;
  
  public string openAnimationState;
}
