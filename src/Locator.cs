/// <summary>
/// Static registry for three shared services. Each Provide call overwrites the previous value, and
/// every getter returns null until its service is provided. InputManager's loop checks whether it
/// is still the registered instance to decide when to stop.
/// </summary>
public static class Locator
{
    private static GameManager _gameManager;
    private static InputManager _inputManager;
    private static AudioController _audioController;

    public static GameManager GameManager => _gameManager;
    public static InputManager InputManager => _inputManager;
    public static AudioController AudioController => _audioController;

    public static void ProvideGameManager(GameManager gameManager)
    {
        _gameManager = gameManager;
    }

    public static void ProvideInputManager(InputManager inputManager)
    {
        _inputManager = inputManager;
    }

    public static void ProvideAudioController(AudioController audioController)
    {
        _audioController = audioController;
    } 
}
