using Unity.Cinemachine;
using UnityEngine;

/// <summary>
/// Base for view states. Entering a state moves the camera and subscribes to direction input, and
/// exiting unsubscribes.
/// </summary>
public class ContextState : IState
{
    protected StateMachine m_owner;
    protected CinemachineCamera m_cam;

    private const int ACTIVE_PRIORITY = 99;
    private const int DEFAULT_PRIORITY = 0;

    public ContextState(
        StateMachine owner,
        CinemachineCamera cam)
    {
        m_owner = owner;
        m_cam = cam;
    }

    public virtual void OnEnter()
    {
        TransitionToCamera();
        // Must be paired with the removal in OnExit, or one key press would run handlers from
        // several states.
        Locator.InputManager.OnTryChangeContext += ChangeContext;
    }

    public virtual void OnUpdate() { }

    public virtual void OnExit()
    {
        Locator.InputManager.OnTryChangeContext -= ChangeContext;
    }

    /// <summary>
    /// The target camera is raised before the old one is lowered, so the brain always has a camera
    /// at top priority; a target that is already live stays raised.
    /// </summary>
    public void TransitionToCamera()
    {
        var currentCam = Camera.main.GetComponent<CinemachineBrain>().ActiveVirtualCamera as CinemachineCamera;

        m_cam.Priority.Value = ACTIVE_PRIORITY;
        m_cam.Prioritize();

        if (currentCam != null && currentCam != m_cam)
            currentCam.Priority.Value = DEFAULT_PRIORITY;
    }

    protected virtual void ChangeContext(InputDirection direction) { }
}
