
/// <summary>
/// Exposes the loader's inherited team field as LocalTeam.
/// </summary>
public class RemoteTeamLoader : TeamLoader<RemoteTeamLoader>{

	public Team LocalTeam{
		get{ return team; }
	}
}
