/*
 * Routes JSON serialization and deserialization through the JsonFx reader and writer under the
 * Pathfinding namespace, giving the rest of the code one entry point.
 */
#pragma warning disable 1591

public static class JsonManager
{
  public static string Serialize(object value, bool useUnitySerializer=false)
  {
    return Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(value);
  }

  public static T Deserialize<T>(string json, bool useUnitySerializer=false)
  {
    return Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<T>(json);
  }

  public static T DeserializeOverwrite<T>(string json, T value, bool useUnitySerializer=false)
  {
    return Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<T>(json);
  }
}
