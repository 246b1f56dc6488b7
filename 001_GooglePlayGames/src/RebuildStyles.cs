/// <summary>
/// When a RebuildableBehaviour rebuilds: OnRequest only after RequestRebuild; Always also each
/// time it is enabled.
/// </summary>
public enum RebuildStyles
{
	OnRequest,
	Always
}
