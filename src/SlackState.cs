/*
 * Slack camera context: North switches to the chat context and East to the console context, while
 * South and West are ignored. The request reaches the state swap only through
 * InputManager.ChangeContext.
 */
using Unity.Cinemachine;
using UnityEngine.InputSystem;

public class SlackState : ContextState
{
    public SlackState(
        StateMachine owner,
        CinemachineCamera cam)
        : base(owner, cam) { }
        

    protected override void ChangeContext(InputDirection direction)
    {
        if (direction == InputDirection.North)
            Locator.InputManager.ChangeContext(ContextType.Chat);
        else if (direction == InputDirection.East)
            Locator.InputManager.ChangeContext(ContextType.Console);
    }
}
