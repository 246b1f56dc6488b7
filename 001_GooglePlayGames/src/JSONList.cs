/*
 * Lets JSON arrays be read into typed lists: Deserialize wraps the array text in an object whose
 * single key is List, then hands it to JsonManager, so the result lands in the List field of the
 * chosen subclass. Each concrete subclass only fixes the element type and offers a public
 * parameterless constructor.
 */
using System.Collections.Generic;
using System;
using privivan.gameLobbyLib;

public abstract class JSONWrapper
{
  protected JSONWrapper()
  {

  }

  /// <summary>
  /// One builder shared by every JSONList type, since it lives on the non-generic base; Deserialize
  /// resets it before each use.
  /// </summary>
  protected static System.Text.StringBuilder sb = new System.Text.StringBuilder();
}

[Serializable]
public abstract class JSONList<T> : JSONWrapper
{
  /// <summary>
  /// The field name must match the List key that Deserialize writes.
  /// </summary>
  public List<T> List;

  protected JSONList()
  {

  }

  /// <summary>
  /// Converts a json list into a JSONList wrapper for it based on the type passed (with a default wrapper)
  /// </summary>
  public static JL Deserialize<JL>(string json, bool useUnitySerializer = false) where JL : JSONList<T>
  { 
    // Example: ["a","b"] becomes { "List":["a","b"]}, read as a StringJSONList whose List holds
    // two strings.
    sb.Length = 0;
    sb.Append("{ \"List\":");
    sb.Append(json);
    sb.Append("}");

    return JsonManager.Deserialize<JL>(sb.ToString(), useUnitySerializer);
  }  
}

[Serializable]
public class UserTeamJSONList : JSONList<UserTeam>
{
  public UserTeamJSONList() { }
}

[Serializable]
public class BasePlayerJSONList : JSONList<BasePlayer>
{
  public BasePlayerJSONList() { }
}

[Serializable]
public class TeamPlayerJSONList : JSONList<TeamPlayer>
{
  public TeamPlayerJSONList() { }
}

[Serializable]
public class LeagueTeamJSONList : JSONList<LeagueTeamList>
{
  public LeagueTeamJSONList() { }
}

[Serializable]
public class UserJSONList : JSONList<User>
{
  public UserJSONList() { }
}

[Serializable]
public class IAPItemList : JSONList<IAPItem>
{
  public IAPItemList() { }
}

[Serializable]
public class PackList : JSONList<PrizePack>
{
  public PackList() { }
}

[Serializable]
public class PrizeList : JSONList<Prize>
{
  public PrizeList() { }
}

[Serializable]
public class DraftedBasePlayerJSONList : JSONList<DraftedBasePlayer>
{
  public DraftedBasePlayerJSONList() { }
}

[Serializable]
public class MonthlyChallengeJSONList : JSONList<MonthlyChallenge>
{
  public MonthlyChallengeJSONList() { }
}

[Serializable]
public class PracticeChallengeJSONList : JSONList<PracticeChallenge>
{
  public PracticeChallengeJSONList() { }
}

[Serializable]
public class UserChallengeProgressJSONList : JSONList<UserChallengeProgress>
{
  public UserChallengeProgressJSONList() {}
}

[Serializable]
public class BadgeJSONList : JSONList<Badge>
{
  public BadgeJSONList() { }
}

[Serializable]
public class AvatarJSONList : JSONList<PremiumPicture>
{
  public AvatarJSONList() { }
}

[Serializable]
public class PrizePackJSONList : JSONList<PrizePack>
{
  public PrizePackJSONList() { }
}

[Serializable]
public class LegendPlayerJSONList : JSONList<LegendPlayer>
{
  public LegendPlayerJSONList() { }
}

/// <summary>
/// This wrapper exists since Unity cannot interpret a simple array of primitives as a valid JSON
/// </summary>
[Serializable]
public class StringJSONList : JSONList<string>
{
  public StringJSONList() { }
}
