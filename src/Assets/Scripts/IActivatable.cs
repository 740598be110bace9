/// <summary>
/// Contract for objects that can be triggered through one parameterless Activate call.
/// </summary>
public interface IActivatable
{
    void Activate();
}
