/// <summary>
/// Implemented by objects that do something when Operate is called.
/// </summary>
public interface IOperable
{
    void Operate();
}
