/// <summary>
/// Selects which single dimension, Width or Height, is sized dynamically.
/// </summary>
public enum DynamicSizeMode {

    Width,

    Height
    
}
