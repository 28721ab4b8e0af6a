/*
 * Chat camera context: South switches to the Slack context and East to the console context, while
 * North and West are ignored. The request reaches the state swap only through
 * InputManager.ChangeContext.
 */
using Unity.Cinemachine;
using UnityEngine.InputSystem;

public class ChatState : ContextState
{
    public ChatState(
        StateMachine owner,
        CinemachineCamera cam)
        : base(owner, cam) { }
    
    protected override void ChangeContext(InputDirection direction)
    {
        if (direction == InputDirection.South)
            Locator.InputManager.ChangeContext(ContextType.Slack);
        else if (direction == InputDirection.East)
            Locator.InputManager.ChangeContext(ContextType.Console);
    }
}
