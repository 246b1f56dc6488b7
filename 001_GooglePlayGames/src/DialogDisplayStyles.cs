/// <summary>
/// Members have no explicit values, so Default is 0 and an unset field of this type reads as
/// Default.
/// </summary>
public enum DialogDisplayStyles {

    // one of Default, ShowHeader, ShowPrevious, DialogOnly

    Default,

    ShowHeader,

    ShowPrevious,

    DialogOnly

}
