/// <summary>
/// The kind of IK pose a PathNode's walker takes; no kind is named yet.
/// </summary>
public enum IkKinds
{
}
