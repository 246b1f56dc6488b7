/*
 * Keeps the player's chosen measurement system, loading it from PlayerPrefs on Awake and saving it
 * whenever it changes, and formats distances and weights through localized format strings for that
 * system. Static helpers build currency strings that begin with a sprite tag.
 */
using System;
using UnityEngine;

public class UnitsManager : ManualSingleton<UnitsManager>
{
  #region Public Fields

  public enum Measurements
  {
    Metric,
    Imperial,
    COUNT,
  }

  #endregion

  #region Private Fields

  private Measurements selectedUnits;

  private const string SelectedMeasurementKey = "SelectedMeasurementKey";

  #endregion

  protected override void Awake()
  {
    base.Awake();
    // With no saved value, the default 0 maps to Metric.
    selectedUnits = (Measurements)PlayerPrefs.GetInt(SelectedMeasurementKey, 0);
  }

  #region Accessors

  public Measurements GetSelectedUnits()
  {
    return selectedUnits;
  }

  public void SetSelectedUnits(Measurements units)
  {
    selectedUnits = units;
    PlayerPrefs.SetInt(SelectedMeasurementKey, (int)selectedUnits);
    PlayerPrefs.Save();
  }

  public string GetDistanceString(int centimeters)
  {
    switch (selectedUnits) {
      case Measurements.Metric:
        return string.Format(Language.Get("CENTIMETERS"), centimeters);
      case Measurements.Imperial:
        const double CENTIMETERS_PER_INCH = 2.54;
        // Converts to total inches, then splits into whole feet and leftover inches: 180 cm gives
        // 70.87 in, 5 feet, and 10.87 left, shown as 5 and 10.
        double number = centimeters / CENTIMETERS_PER_INCH;
        double feet = Math.Floor(number / 12);
        number -= feet * 12;
        return string.Format(Language.Get("FEET_AND_INCHES"), Mathf.FloorToInt((float)feet), Mathf.FloorToInt((float)number));
      default:
        return Language.Get("NOT_APPLICABLE");
    }
  }

  public string GetWeightString(int kilograms)
  {
    switch (selectedUnits) {
      case Measurements.Metric:
        return string.Format(Language.Get("KILOGRAMS"), kilograms);
      case Measurements.Imperial:
        const double STONES_PER_KILOGRAM = 0.15747;
        // The whole part is stones and the fraction is turned into pounds: 70 kg gives 11.02
        // stones, so 11 stones and 0.32 pounds, shown as 0.
        double weight = kilograms * STONES_PER_KILOGRAM;
        double pounds = (weight - (int)weight) * 14;
        return string.Format(Language.Get("STONES_AND_POUNDS"), Mathf.FloorToInt((float)weight), Mathf.FloorToInt((float)pounds), "lb");
      default:
        return Language.Get("NOT_APPLICABLE");
    }
  }

  public void CycleSelectedUnits()
  {
    // COUNT sits after the last real system, so stepping past Imperial wraps to Metric before the
    // choice is saved.
    selectedUnits++;
    if (selectedUnits == Measurements.COUNT)
      selectedUnits = Measurements.Metric;
    SetSelectedUnits(selectedUnits);
  }

  #endregion

  public static string GetGoldCurrency(int value)
  {
    return "<sprite name=\"Coins\">" + value;
  }

  public static string GetFundsCurrency(int value)
  {
    return "<sprite name=\"Cash\">" + value.GetThousandsString();
  }

  public static string GetPriceCurrency(Player player, privivan.gameLobbyLib.LegendPlayer legendPlayer = null)
  {
    // Gold is shown only when the player does not own the team and a legend player was passed;
    // otherwise the player's value is shown as funds.
    bool playerOwnsTeam = player.UserPlayerAvailable;
    bool purchasable = legendPlayer != null;
    return (!playerOwnsTeam && purchasable) ? GetGoldCurrency(legendPlayer.price) : GetFundsCurrency(player.GetValue());
  }
}
