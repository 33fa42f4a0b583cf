/// <summary>
/// Enemy prefab kinds; EnemyManager uses each value's number as the index into its prefab array.
/// </summary>
public enum EnemyKind
{
    Test,
    Park,
    Building,
    Tent
}
