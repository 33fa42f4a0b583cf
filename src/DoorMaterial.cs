/// <summary>
/// Material of a door, either wood or metal.
/// </summary>
public enum DoorMaterial
{
    Wood,
    Metal
}
