/// <summary>
/// Implemented by objects that can be unlocked through Unlock.
/// </summary>
public interface ILockable
{
    void Unlock();
}
