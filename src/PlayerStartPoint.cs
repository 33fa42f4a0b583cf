/// <summary>
/// Named spawn points, used by PlayerManager.Create and stored in save data.
/// </summary>
public enum PlayerStartPoint
{
    Test,
    Respawn,
    Bedroom,
    Park,
    ParkFromBuilding,
    Building,
    Labyrinth,
    Tent,
    SaveAutomatPark,
    SaveAutomatBuilding
}
