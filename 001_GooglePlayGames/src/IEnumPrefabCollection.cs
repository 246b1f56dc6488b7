/// <summary>
/// Exposes a style provider plus selected and default values, each settable as object.
/// </summary>
public interface IEnumPrefabCollection
{

    SelectableStyleProvider StyleProvider { get; }

    object SelectedValue { get; }

    object DefaultValue { get; }

    void Select(object value);

    void Default(object value);

}
