/// <summary>
/// Registration steps declared in sequence, from NoUser through to FullyRegistered.
/// </summary>
public enum RegistrationStages
{

    NoUser,

    UserCreated,

    NameSet,

    BadgeSet,

    StripsSet,

    ManagerNameSet,

    AvatarSet,

    Focus,

    PlayersType,

    KeyPosition,

    Drafted,

    ReDrafted,

    FullyRegistered

}
