/*
 * Holds a door's next level and start point; Unlock clears Locked and destroys any attached Door.
 */
using UnityEngine;

public class ChangeLevelDoor : MonoBehaviour, ILockable {
    public LevelInfo nextLevel;
    public PlayerStartPoint playerStartPoint;
    public bool Locked;

    public void Unlock() {
        Locked = false;
        var door = GetComponent<Door>();
        if (door != null) Destroy(door);
    }
}
