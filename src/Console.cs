/*
 * Parses commands typed into an in-game terminal and dispatches them to handlers, which report
 * results through UnityEvents instead of return values. CommandDefinition pairs a command key with
 * its required argument count, usage text and action. Console keeps a local filesystem and a
 * current one: login swaps in a new filesystem rooted at an employee's account folder, and logout
 * restores the local one. While a file is open through open or help, only close is accepted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class CommandDefinition
{
    private string m_CommandKey;
    private int m_NumArguments;
    private System.Action<string[]> m_Action;
    private string m_Usage;

    public string CommandKey { get { return m_CommandKey; } }
    public int NumArguments { get { return m_NumArguments; } }
    public System.Action<string[]> Action { get { return m_Action; } }
    public string Usage {  get { return m_Usage; } }

    public CommandDefinition(string k, int n, string u, System.Action<string[]> a)
    {
        m_CommandKey = k;
        m_NumArguments = n;
        m_Usage = u;
        m_Action = a;
    }
}

public class Console
{
    /// <summary>
    /// Views subscribe to these events; handlers that switch views invoke ClearScreenEvent before
    /// their own event.
    /// </summary>
    public UnityEvent<ConsoleMessage> ConsoleMessageEvent = new UnityEvent<ConsoleMessage>();
    public UnityEvent<string> ChangedDirectoryEvent = new UnityEvent<string>();
    public UnityEvent<Folder> ChangedFolderEvent = new UnityEvent<Folder>();
    public UnityEvent ClearScreenEvent = new UnityEvent();
    public UnityEvent<ZlackChannelSnapshot> ChatOpenedEvent = new UnityEvent<ZlackChannelSnapshot>();
    public UnityEvent<TextFile> FileOpenedEvent = new UnityEvent<TextFile>();
    public UnityEvent FileClosedEvent = new UnityEvent();
    public UnityEvent<OrgChartProgressEntry> IdentifyAttemptEvent = new UnityEvent<OrgChartProgressEntry>();

    /// <summary>
    /// Shown in the prompt; "local" whenever no account is logged in.
    /// </summary>
    private string m_CurrentUser = "local";
    private Filesystem m_CurrentFilesystem;
    /// <summary>
    /// Kept so Logout can restore it; comparing references with it tells whether an account is
    /// logged in.
    /// </summary>
    private Filesystem m_LocalFilesystem;
    private TextFile m_HelpFile;

    private Dictionary<string, CommandDefinition> m_CommandDict;
    /// <summary>
    /// Set by open and help and cleared by close; RunCommand rejects other commands while it is
    /// set.
    /// </summary>
    private bool m_fileOpen;

    public Console(Filesystem f, TextFileData h)
    {
        m_CurrentFilesystem = f;
        m_LocalFilesystem = f;
        // The help text is wrapped as a TextFile so it opens through the same FileOpenedEvent as
        // any file.
        m_HelpFile = new TextFile();
        m_HelpFile.FILENAME = h.Filename;
        m_HelpFile.CONTENTS = h.Contents;

        m_CommandDict = new Dictionary<string, CommandDefinition>();
        // The lambdas index args without checks because RunCommand invokes them only when the
        // argument count matches; Dictionary.Add throws if a key is registered twice.
        m_CommandDict.Add("cd", new CommandDefinition(
                "cd", 1, "cd <path>",
                (string[] args) => ChangeDirectory(args[0])
            )
        );

        m_CommandDict.Add("login", new CommandDefinition(
                "login", 2, "login <username> <password>",
                (string[] args) => Login(args[0], args[1])
            )
        );

        m_CommandDict.Add("logout", new CommandDefinition(
                "logout", 0, "logout",
                (string[] args) => Logout()
            )
        );

        m_CommandDict.Add("chat", new CommandDefinition(
                "chat", 1, "chat <channel>",
                (string[] args) => OpenChat(args[0])
            )
        );

        m_CommandDict.Add("open", new CommandDefinition(
                "open", 1, "open <path_to_file>",
                (string[] args) => OpenFile(args[0])
            )
        );

        m_CommandDict.Add("close", new CommandDefinition(
                "close", 0, "close",
                (string[] args) => CloseFile()
            )
        );

        m_CommandDict.Add("identify", new CommandDefinition(
                "identify", 4, "identify <position> <username> <firstName> <lastName>",
                (string[] args) => Identify(args[0], args[1], args[2], args[3])
            )
        );

        m_CommandDict.Add("help", new CommandDefinition(
                "help", 0, "help",
                (string[] args) => Help()
            )
        );
    }

    /// <summary>
    /// "./" resolves to the current folder and publishes the path and folder, so this should run
    /// after listeners have subscribed.
    /// </summary>
    public void Initialize()
    {
        ChangeDirectory("./");
    }

    public void ChangeDirectory(string path)
    {
        File folder = m_CurrentFilesystem.GetFileAtPath(path);

        if (folder == null)
        {
            PrintMessage(ConsoleMessageType.Error, $"path `{path}` does not exist.");
            return;
        }

        if (folder.FILETYPE != FileType.Folder)
        {
            PrintMessage(ConsoleMessageType.Error, $"path `{path}` is a file.");
            return;
        }

        // Stores the folder's full path, such as "./docs", so relative input is normalized before
        // it is published.
        m_CurrentFilesystem.SetPath(folder.GetFullPath());
        UpdateCurrentPath();
        // Runs after the path update, so the status line is emptied on every successful change.
        ClearScreenEvent.Invoke();
    }

    public void Login(string username, string password)
    {
        EmployeeData employeeData = Locator.GameManager.GetEmployeeByUsername(username);
        // Plain string comparison; an unknown user and a wrong password give the same message.
        if(employeeData == null || password != employeeData.Password)
        {
            PrintMessage(ConsoleMessageType.Error, "username and password combination does not exist");
        }
        else
        {
            PrintMessage(ConsoleMessageType.Info, $"successfully logged into {username}'s account");
            // Each login builds a fresh filesystem, so logging in again while logged in replaces
            // the account view without returning to local.
            m_CurrentFilesystem = new Filesystem();
            m_CurrentFilesystem.SwitchToAccount(employeeData.AccountFolder);
            m_CurrentUser = employeeData.Username;
            UpdateCurrentPath();
        }
    }

    public void Logout()
    {
        if(m_CurrentFilesystem == m_LocalFilesystem)
        {
            PrintMessage(ConsoleMessageType.Error, "Not logged in");
        }
        else
        {
            m_CurrentFilesystem = m_LocalFilesystem;
            // The local filesystem is reset to its root, not to the folder it was in before login.
            m_CurrentFilesystem.GoToRoot();
            m_CurrentUser = "local";
            UpdateCurrentPath();

            PrintMessage(ConsoleMessageType.Info, "Successfully logged out");
        }
    }

    public void OpenChat(string channel)
    {
        ZlackChannelSnapshot channelSnapshot = Locator.GameManager.GetZlackChannel(channel);

        if(channelSnapshot == null)
        {
            PrintMessage(ConsoleMessageType.Error, $"Channel {channel} does not exist");
        }
        else
        {
            ClearScreenEvent.Invoke();
            ChatOpenedEvent.Invoke(channelSnapshot);
            // Moves input handling to the chat context once the chat view is shown.
            Locator.InputManager.ChangeContext(ContextType.Slack);
        }
    }

    public void OpenFile(string path)
    {
        File file = m_CurrentFilesystem.GetFileAtPath(path);

        if (file == null)
        {
            PrintMessage(ConsoleMessageType.Error, $"path `{path}` does not exist.");
            return;
        }

        // Only Text-type entries open; folders and other types are rejected with an error.
        if (file.FILETYPE != FileType.Text)
        {
            PrintMessage(ConsoleMessageType.Error, $"path `{path}` is not a text file.");
            return;
        }

        ClearScreenEvent.Invoke();
        FileOpenedEvent.Invoke(file as TextFile);
        m_fileOpen = true;
    }

    public void CloseFile()
    {
        if(!m_fileOpen)
        {
            PrintMessage(ConsoleMessageType.Error, "No file open.");
            return;
        }

        ClearScreenEvent.Invoke();
        FileClosedEvent.Invoke();
        m_fileOpen = false;
    }

    public void Help()
    {
        ClearScreenEvent.Invoke();
        FileOpenedEvent.Invoke(m_HelpFile);
        m_fileOpen = true;
    }

    public void Identify(string position, string username, string firstName, string lastName)
    {
        // An unknown role or a role already completed is rejected before any attempt is built.
        var employee = Locator.GameManager.GetEmployeeByRole(position);

        if (employee == null)
        {
            PrintMessage(ConsoleMessageType.Error, $"role {position} does not exist");
            return;
        }

        if (Locator.GameManager.IsRoleCompleted(employee.Role))
        {
            PrintMessage(ConsoleMessageType.Error, $"role {position} has already been identified");
            return;
        }

        // Each typed field is paired with whether it matches the employee's data exactly, with
        // case-sensitive string comparison.
        OrgChartProgressEntry attempt = new OrgChartProgressEntry(employee,
                                                                  new OrgChartFieldEntry(position, position == employee.Role),
                                                                  new OrgChartFieldEntry(username, username == employee.Username),
                                                                  new OrgChartFieldEntry(firstName, firstName == employee.FirstName),
                                                                  new OrgChartFieldEntry(lastName, lastName == employee.Surname));
        ClearScreenEvent.Invoke();
        IdentifyAttemptEvent.Invoke(attempt);
        // Moves input handling to the chart context that shows the attempt.
        Locator.InputManager.ChangeContext(ContextType.Chart);
    }

    public void RunCommand(string command)
    {
        // Splitting on spaces with empty entries removed drops repeated spaces, so "  login bob
        // pw " becomes ["login", "bob", "pw"].
        var args = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();

        if(args.Count == 0)
        {
            return;
        }

        string key = args[0];
        // With only a key typed, GetRange(1, 0) gives an empty list.
        List<string> argsMinusKey = args.GetRange(1, args.Count-1);

        // Unknown keys are reported before the open-file check, so they get "does not exist" even
        // while a file is open.
        if (!m_CommandDict.TryGetValue(key, out var d))
        {
            PrintMessage(ConsoleMessageType.Error, $"Command {key} does not exist");
            return;
        }

        // close is the only key allowed through while a file is open.
        if(m_fileOpen && key != "close")
        {
            PrintMessage(ConsoleMessageType.Error, "Close file before running other commands");
            return;
        }

        // A wrong argument count prints the usage as Info, not Error; for example "cd" alone gives
        // "Usage: cd <path>".
        if (argsMinusKey.Count != d.NumArguments)
        {
            PrintMessage(ConsoleMessageType.Info, $"Usage: {d.Usage}");
            return;
        }

        d.Action.Invoke(argsMinusKey.ToArray());
    }

    public void PrintMessage(ConsoleMessageType t, string m)
    {
        ConsoleMessageEvent.Invoke(new ConsoleMessage(t, m));
    }

    public void UpdateCurrentPath()
    {
        // The prompt reads the user name, "@VIZARD -- ", then the current filesystem's path.
        ChangedDirectoryEvent.Invoke($"{m_CurrentUser}@VIZARD -- {m_CurrentFilesystem.CurrentPath}");
        ChangedFolderEvent.Invoke(m_CurrentFilesystem.CurrentFolder);
    }
}
