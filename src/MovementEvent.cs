/// <summary>
/// Movement input payload; PlayerManager passes deltaX and deltaZ unchanged to Player.Move.
/// </summary>
public class MovementEvent
{
    public float deltaX;
    public float deltaZ;
}
