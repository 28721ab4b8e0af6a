/*
 * Scene entry point that builds and wires the game's services in Awake. It registers itself with
 * Locator, then creates the input manager, audio, the employee and channel databases, a state
 * machine with five camera-bound context states, the filesystem-backed console and the chat. Start
 * enters the idle state, Update ticks the machine every frame, and the input manager's
 * OnChangeContext drives state swaps. It also tracks identified roles and ends the game once three
 * are recorded.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private CinemachineCamera[] m_cams = new CinemachineCamera[5];
    [SerializeField]
    private GameSettings m_gameSettings;
    [SerializeField]
    private AudioMixer m_mixer;
    [SerializeField]
    private AudioEmitter m_emitterPrefab;
    [SerializeField]
    public FolderData initialLocalFolder;
    [SerializeField]
    public TextFileData helpFile;
    [SerializeField]
    public GameObject congratsScreen;
    private InputManager m_inputManager;
    private GUIController m_guiController;

    private AudioController m_audioController;
    private EmployeeDatabase m_employeeDatabase;
    private ZlackChannelDatabase m_zlackChannelDatabase;
    private ConversationsDatabase m_conversationsDatabase;
    private StateMachine m_machine;
    private Dictionary<string, IState> m_states;

    private Chat m_chat;
    private Console m_console;

    private bool m_GameFinished;
    private List<string> m_identifiedRoles = new();

    public bool GameFinished => m_GameFinished;
    public Chat Chat => m_chat;
    public Console Console => m_console;

    void Awake()
    {   
        // Registered before the InputManager is built, because its loop runs its first iteration
        // inside that constructor and reads Locator.GameManager.GameFinished.
        Locator.ProvideGameManager(this);

        m_inputManager = new(ref m_gameSettings);
        m_inputManager.OnChangeContext += ChangeContextState;
        m_GameFinished = false;

        m_audioController = new AudioController(transform, m_mixer, m_gameSettings, m_emitterPrefab);
        m_guiController = new GUIController();
        m_employeeDatabase = new();
        m_zlackChannelDatabase = new();
        m_machine = new();

        m_states = new()
        {
            { "idle", new IdleState(m_machine, m_cams[0]) },
            { "console", new ConsoleState(m_machine, m_cams[1]) },
            { "chat", new ChatState(m_machine, m_cams[2]) },
            { "chart", new ChartState(m_machine, m_cams[3]) },
            { "slack", new SlackState(m_machine, m_cams[4]) }
        };

        Filesystem fs = new();
        // The starting tree comes from initialLocalFolder, and the console below receives this
        // filesystem.
        fs.SwitchToAccount(initialLocalFolder);
        m_console = new(fs, helpFile);
        m_conversationsDatabase = new ConversationsDatabase();
        m_chat = new Chat
        (
            new [] { m_conversationsDatabase.GetConversation("Boss") }
        );
    }

    void Start()
    {
        // Idle is entered here rather than in Awake. Its OnEnter subscribes through
        // Locator.InputManager, which Awake has set by this point.
        m_machine.Init(m_states["idle"]);
    }

    void OnDestroy()
    {
        m_inputManager.OnChangeContext -= ChangeContextState;
    }

    void Update()
    {
        m_machine.Update();
    }

    public EmployeeData GetEmployeeByUsername(string username)
    {
        return m_employeeDatabase.GetEmployeeByUsername(username);
    }

    public EmployeeData GetEmployeeByRole(string position)
    {
        return m_employeeDatabase.GetEmployeeByRole(position);
    }

    public ZlackChannelSnapshot GetZlackChannel(string channelName)
    {
        return m_zlackChannelDatabase.GetChannel(channelName);
    }

    public Conversation GetConversation(string name)
    {
        return m_conversationsDatabase.GetConversation(name);
    }

    public bool IsRoleCompleted(string role)
    {
        return m_identifiedRoles.Contains(role);
    }

    public void SetRoleCompleted(string role)
    {
        m_identifiedRoles.Add(role);
        // Three recorded roles end the game; for example, the third call brings Count to 3 and
        // calls EndGame.
        if(m_identifiedRoles.Count >= 3)
            EndGame();
    }

    private void ChangeContextState(ContextType contextType)
    {
        // ContextType.Idle and any other value have no case, so no state change happens for them.
        switch(contextType)
        {
            case ContextType.Console:
                m_machine.SetState(m_states["console"]);
                break;
            case ContextType.Chat:
                m_machine.SetState(m_states["chat"]);
                break;
            case ContextType.Chart:
                m_machine.SetState(m_states["chart"]);
                break;
            case ContextType.Slack:
                m_machine.SetState(m_states["slack"]);
                break;
        }
    }

    public void EndGame()
    {
        // Once this flag is set, InputManager's loop stops reading keys.
        m_GameFinished = true;
        congratsScreen.SetActive(true);
    }

    public void QuitGame()
    {
        // Application.Quit has no effect in the Editor.
        Application.Quit();
    }
}
