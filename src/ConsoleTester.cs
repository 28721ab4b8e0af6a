/*
 * Connects the Console to the terminal UI. Start subscribes to input events and Console events,
 * then calls Console.Initialize so the first path and folder updates reach these listeners.
 * Submitted input clears the field and runs as a command. Results update the path line, status
 * line, folder icon grid or file text view. Each change of the input text plays a typing sound
 * through AudioController.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConsoleTester : MonoBehaviour
{
    public TMP_InputField InputField;
    public TMP_Text CurrentPathText;
    public TMP_Text StatusText;
    public FolderData initialLocalFolder;
    public GameObject FolderIconParent;
    public GameObject FolderIconPrefab;
    public TMP_Text FileText;
    public ScrollRect FileTextScroll;
    public float ScrollSpeed = 1000f;
    public AudioData AudioData;

    private Console m_Console;

    private void Start()
    {
        Locator.InputManager.OnConsoleEnter += ActivateConsole;
        Locator.InputManager.OnTextScrollUp += ScrollTextUp;
        Locator.InputManager.OnTextScrollDown += ScrollTextDown;
        m_Console = Locator.GameManager.Console;

        // onSubmit passes the field's text to RunCommand.
        InputField.onSubmit.AddListener(RunCommand);
        InputField.onValueChanged.AddListener(PlayTypingSound);

        m_Console.ChangedDirectoryEvent.AddListener(
        (s) =>
        {
            CurrentPathText.text = s;
        });

        m_Console.ConsoleMessageEvent.AddListener(
        (m)=>
        {
            StatusText.text = m.GetFullMessage();
        });

        m_Console.ClearScreenEvent.AddListener(
        ()=>
        {
            // Clearing the screen only empties the status line; the path line and folder view
            // stay.
            StatusText.text = "";
        });

        m_Console.ChangedFolderEvent.AddListener(
        (Folder f) =>
        {
            GenerateUIFolders(f);
        });

        m_Console.FileOpenedEvent.AddListener(
        (TextFile f) =>
        {
            FileOpened(f);
        });

        m_Console.FileClosedEvent.AddListener(
        () =>
        {
            FileClosed();
        });

        // Called last, so the handlers above receive the initial path and folder.
        m_Console.Initialize();
    }

    public void RunCommand(string command)
    {
        InputField.text = "";
        m_Console.RunCommand(command);
    }

    public void GenerateUIFolders(Folder folder)
    {
        // Removes all old icons, then creates one icon per entry of the new folder.
        FolderIconParent.transform.Cast<Transform>().ToList().ForEach(child =>
        {
            Destroy(child.gameObject);
        });

        foreach (var file in folder.GetFiles())
        {
            GameObject obj = Instantiate(FolderIconPrefab);
            obj.transform.SetParent(FolderIconParent.transform);
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            Vector3 localPosition = rectTransform.localPosition;
            // Reparenting keeps the world position by default, so z and scale are reset in local
            // space to sit flat at normal size.
            rectTransform.localPosition = new Vector3(localPosition.x, localPosition.y, 0);
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            obj.GetComponent<FileEntryUI>().InitializeFromFile(file);
        }
    }

    public void FileOpened(TextFile file)
    {
        // The file text replaces the icon grid until FileClosed swaps them back.
        FolderIconParent.SetActive(false);
        FileText.gameObject.SetActive(true);
        FileText.text = file.CONTENTS;
    }

    public void FileClosed()
    {
        FolderIconParent.SetActive(true);
        FileText.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        Locator.InputManager.OnConsoleEnter -= ActivateConsole;
        Locator.InputManager.OnTextScrollUp -= ScrollTextUp;
        Locator.InputManager.OnTextScrollDown -= ScrollTextDown;
    }

    private void ActivateConsole()
    {
        // Only takes focus when the field does not already have it.
        if (!InputField.isFocused)
        {
            InputField.ActivateInputField();
        }
    }

    private void ScrollTextUp()
    {
        // Scroll input is ignored while the field has focus, so typing does not move the text.
        if (!InputField.isFocused)
        {
            ScrollText(-1);
        }
    }

    private void ScrollTextDown()
    {
        if (!InputField.isFocused)
        {
            ScrollText(1);
        }
    }

    private void ScrollText(int input)
    {
        // -1 scrolls up by moving the content down; the distance is ScrollSpeed * deltaTime, for
        // example 1000 * 0.016 = 16 units.
        Vector2 moveTo = new Vector2(0, input * ScrollSpeed * Time.deltaTime);
        FileTextScroll.content.anchoredPosition += moveTo;
    }

    private void PlayTypingSound(string name)
    {
        // The changed text is ignored; with no position given, AudioController plays the sound at
        // its root transform.
        Locator.AudioController.Play(this.AudioData);
    }
}
