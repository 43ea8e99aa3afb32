/// <summary>
/// Contract for any panel that can be closed through a single parameterless method.
/// </summary>
public interface IClosablePanel
{
    void CloseClosablePanel();
}
