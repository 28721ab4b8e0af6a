/*
 * Console camera context, the one with the most exits: North goes to chat, West to Slack and East
 * to the chart, while South is ignored. Each target is requested through
 * InputManager.ChangeContext, which then raises the state swap.
 */
using Unity.Cinemachine;
using UnityEngine;

public class ConsoleState : ContextState
{
    public ConsoleState(
        StateMachine owner,
        CinemachineCamera cam)
        : base(owner, cam) { }

    protected override void ChangeContext(InputDirection direction)
    {
        if (direction == InputDirection.North)
            Locator.InputManager.ChangeContext(ContextType.Chat);
        else if (direction == InputDirection.West)
            Locator.InputManager.ChangeContext(ContextType.Slack);
        else if (direction == InputDirection.East)
            Locator.InputManager.ChangeContext(ContextType.Chart);
    }
}
