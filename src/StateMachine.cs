/// <summary>
/// Init must be called before Update or SetState. SetState exits the old state before entering the
/// new one, and Reset re-enters the initial state that way, even when it is already current.
/// </summary>
public class StateMachine
{
    private IState m_initial;
    private IState m_current;

    public void Init(IState initial)
    {
        m_initial = initial;
        m_current = m_initial;

        m_current.OnEnter();
    }

    public void Update()
    {
        m_current.OnUpdate();
    }

    public void SetState(IState nextState)
    {
        m_current.OnExit();
        m_current = nextState;
        m_current.OnEnter();
    }

    public void Reset()
    {
        SetState(m_initial);
    }
}
