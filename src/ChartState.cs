/*
 * Chart camera context: Alt+A (West) switches input to the console context, and the other three
 * directions do nothing while this state is current.
 */
using Unity.Cinemachine;
using UnityEngine;

public class ChartState : ContextState
{
    public ChartState(
        StateMachine owner,
        CinemachineCamera cam)
        : base(owner, cam) { }

    protected override void ChangeContext(InputDirection direction)
    {
        if (direction == InputDirection.West)
            Locator.InputManager.ChangeContext(ContextType.Console);
    }
}
