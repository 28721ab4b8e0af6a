/*
 * Starting context, entered by StateMachine.Init. Any Alt+direction press leaves it for one of the
 * four working contexts.
 */
using Unity.Cinemachine;
using UnityEngine;

public class IdleState : ContextState
{
    public IdleState(
        StateMachine owner,
        CinemachineCamera cam)
        : base(owner, cam) { }

    /// <summary>
    /// Unlike the base class, entry only subscribes to direction requests and does not call
    /// TransitionToCamera, so whichever camera is live stays live.
    /// </summary>
    public override void OnEnter()
    {
        Locator.InputManager.OnTryChangeContext += ChangeContext;
    }

    protected override void ChangeContext(InputDirection direction)
    {
        // Every direction leaves idle; for example, Alt+S maps South to Slack. The discard arm
        // covers any other InputDirection value.
        var nextContextType = direction switch
        {
            InputDirection.North => ContextType.Console,
            InputDirection.South => ContextType.Slack,
            InputDirection.West => ContextType.Chat,
            InputDirection.East => ContextType.Chart,
            _ => ContextType.Console,
        };

        Locator.InputManager.ChangeContext(nextContextType);
    }
}
