/// <summary>
/// Contract for a state, with hooks for entering, each update and leaving.
/// </summary>
public interface IState
{
    public void OnEnter();
    public void OnUpdate();
    public void OnExit();
}
