/// <summary>
/// Marker interface with no members, for objects that can be interacted with.
/// </summary>
public interface IInteractable
{
}
