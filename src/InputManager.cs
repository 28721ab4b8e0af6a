/*
 * Polls the keyboard once per frame and turns keys into events. Alt with W, A, D or S raises
 * OnTryChangeContext with a compass direction; the current context state answers by calling
 * ChangeContext, which records the new context and raises OnChangeContext, and GameManager turns
 * that into a state swap. W, S, Enter and Escape are routed to context-specific events according
 * to the recorded context. All polling pauses while the game manager reports the game finished.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager
{
    private GameSettings m_gameSettings;
    /// <summary>
    /// Starts as Idle and is changed only by ChangeContext; the Try*Action methods route on this
    /// value.
    /// </summary>
    private ContextType m_currentContext;

    /// <summary>
    /// These are plain public delegate fields: listeners attach with += and detach with -=.
    /// </summary>
    public System.Action<InputDirection> OnTryChangeContext;
    public System.Action<ContextType> OnChangeContext;
    public System.Action OnChatUp;
    public System.Action OnChatDown;
    public System.Action OnChatEnter;
    public System.Action OnChatBack;
    public System.Action OnConsoleEnter;
    public System.Action OnZlackUp;
    public System.Action OnZlackDown;
    public System.Action OnTextScrollUp;
    public System.Action OnTextScrollDown;

    public InputManager(ref GameSettings gameSettings)
    {   
        m_gameSettings = gameSettings;
        Locator.ProvideInputManager(this);
        m_currentContext = ContextType.Idle;
        // The loop runs every frame until a newer InputManager (a reloaded scene) takes its place.
        Update().Forget();
    }

    async UniTaskVoid Update()
    {
        while(Locator.InputManager == this)
        {   
            if (!Locator.GameManager.GameFinished)
            {
                if (Keyboard.current.altKey.isPressed)
                {
                    // The else-if chain allows one direction per frame; if several keys go down
                    // together, W wins, then A, then D, then S.
                    if (Keyboard.current.wKey.wasPressedThisFrame)
                        OnTryChangeContext?.Invoke(InputDirection.North);
                    else if (Keyboard.current.aKey.wasPressedThisFrame)
                        OnTryChangeContext?.Invoke(InputDirection.West);
                    else if (Keyboard.current.dKey.wasPressedThisFrame)
                        OnTryChangeContext?.Invoke(InputDirection.East);
                    else if (Keyboard.current.sKey.wasPressedThisFrame)
                        OnTryChangeContext?.Invoke(InputDirection.South);
                }

                // isPressed stays true while the key is held, so a held W or S fires its action
                // every frame.
                if (Keyboard.current.wKey.wasPressedThisFrame || Keyboard.current.wKey.isPressed)
                    TryUpAction();
                if (Keyboard.current.sKey.wasPressedThisFrame || Keyboard.current.sKey.isPressed)
                    TryDownAction();

                if (Keyboard.current.enterKey.wasPressedThisFrame)
                    TryEnterAction();

                if (Keyboard.current.escapeKey.wasPressedThisFrame)
                    TryBackAction();
            }

            await UniTask.NextFrame();
        }
    } 

    public void ChangeContext(ContextType nextContext)
    {
        // Requesting the current context again raises nothing, so the state machine never
        // re-enters the state it is already in.
        if (nextContext == m_currentContext)
            return;

        m_currentContext = nextContext;
        OnChangeContext?.Invoke(m_currentContext);
    }

    /// <summary>
    /// Chart and Idle have no up handler, so the key does nothing there; TryDownAction follows the
    /// same routing.
    /// </summary>
    private void TryUpAction()
    {
        if (m_currentContext == ContextType.Chat)
            OnChatUp?.Invoke();
        else if (m_currentContext == ContextType.Slack)
            OnZlackUp?.Invoke();
        else if (m_currentContext == ContextType.Console)
            OnTextScrollUp?.Invoke();
    }

    private void TryDownAction()
    {
        if (m_currentContext == ContextType.Chat)
            OnChatDown?.Invoke();
        else if (m_currentContext == ContextType.Slack)
            OnZlackDown?.Invoke();
        else if (m_currentContext == ContextType.Console)
            OnTextScrollDown?.Invoke();
    }
    
    /// <summary>
    /// Only chat and console react to Enter, and Escape below reacts only in chat.
    /// </summary>
    private void TryEnterAction()
    {
        if (m_currentContext == ContextType.Chat)
            OnChatEnter?.Invoke();
        else if (m_currentContext == ContextType.Console)
            OnConsoleEnter?.Invoke();
    }

    private void TryBackAction()
    {
        if (m_currentContext == ContextType.Chat)
            OnChatBack?.Invoke();
    }
}
