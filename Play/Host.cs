/*
 * Runs the office scene as a text game: Start loads the scene Office registered, plays one frame
 * and prints, then each Run call turns one input line into held keys, a wait, a scene load, a quit
 * or typed text, plays frames of FRAME_TIME and prints what the live Cinemachine camera shows.
 * Sounds played between prints are collected through AudioSource.played and reported with counts.
 * m_quit is set only by the Application.quitting handler, and Run returns its negation, which ends
 * the input loop.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the office scene: loads it, turns each line a player types into frames and
/// prints the screen that the live camera shows.
/// </summary>
public class Host
{
    /// <summary>
    /// Every frame the host plays advances game time by this step, so waits and key presses are
    /// measured in these 0.02 s frames.
    /// </summary>
    public const float FRAME_TIME = 0.02f;

    private readonly TextWriter m_out;
    private readonly List<string> m_sounds = new();
    /// <summary>
    /// Once true, every later Run returns false.
    /// </summary>
    private bool m_quit;

    public Host(TextWriter output)
    {
        m_out = output;
        Office.Register();
        Application.quitting += () => m_quit = true;
        // Clip names pile up here until the next Print reports and clears them, so each sound
        // shows in exactly one print.
        AudioSource.played += source => m_sounds.Add(source.clip.name);
    }

    public void Start()
    {
        // Loading builds the scene and runs Awake; Start only runs in the Frame that follows, so
        // the first print already sees started components.
        SceneManager.LoadScene("Office");
        Engine.Frame(FRAME_TIME);
        Print();
    }

    /// <summary>Plays one line and prints the screen; false once the game has quit.</summary>
    public bool Run(string line)
    {
        Keyboard keyboard = Keyboard.current;
        // Only these eight exact lines are key presses; "[W]" or "[alt+w] " with a trailing space
        // match nothing here and end up typed as text.
        KeyControl[] keys = line switch
        {
            "[alt+w]" => new[] { keyboard.altKey, keyboard.wKey },
            "[alt+a]" => new[] { keyboard.altKey, keyboard.aKey },
            "[alt+s]" => new[] { keyboard.altKey, keyboard.sKey },
            "[alt+d]" => new[] { keyboard.altKey, keyboard.dKey },
            "[w]" => new[] { keyboard.wKey },
            "[s]" => new[] { keyboard.sKey },
            "[enter]" => new[] { keyboard.enterKey },
            "[esc]" => new[] { keyboard.escapeKey },
            _ => null
        };
        // "[wait 1.5]" gives groups "wait" and "1.5", and "[scene Office]" gives "scene" and
        // "Office"; on a failed match Groups[1].Value is empty, so neither command branch is
        // taken.
        Match command = Regex.Match(line, @"^\[(wait|scene) (.+)\]$");
        if (keys != null)
        {
            // The keys are held for exactly one frame and then all released without a frame, so a
            // repeated "[w]" still goes from up to down and counts as a fresh press.
            keyboard.Hold(keys);
            Engine.Frame(FRAME_TIME);
            keyboard.Hold();
        }
        else if (command.Groups[1].Value == "wait")
        {
            // Parsed with the invariant culture, so "0.5" reads the same under every locale; a
            // value that isn't a number throws out of Run.
            float seconds = float.Parse(command.Groups[2].Value, CultureInfo.InvariantCulture);
            // Frames are played until the summed time reaches the wait: "[wait 1]" plays about 50
            // frames, and "[wait 0]" plays none but still prints.
            for (float waited = 0f; waited < seconds; waited += FRAME_TIME)
                Engine.Frame(FRAME_TIME);
        }
        else if (line == "[quit]")
        {
            // Returns before any frame or print, so nothing after the quit is shown.
            Locator.GameManager.QuitGame();
            return !m_quit;
        }
        else
        {
            // A scene command loads through the SceneLoader on the congrats screen object; any
            // other line, including unknown bracketed ones such as "[tab]", is typed.
            if (command.Success)
                Locator.GameManager.congratsScreen.GetComponent<SceneLoader>().LoadScene(command.Groups[2].Value);
            else
                Type(line);
            // One frame lets the load or the submission take effect before the screen is printed.
            Engine.Frame(FRAME_TIME);
        }
        Print();
        return !m_quit;
    }

    /// <summary>
    /// Types into the focused field a character at a time, then submits, which takes the focus
    /// away. With no field focused the typing goes nowhere.
    /// </summary>
    private static void Type(string line)
    {
        // Only the first focused field is used; text typed while none is focused is dropped
        // without a frame of effect.
        TMP_InputField field = Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault(f => f.isFocused);
        if (field == null)
            return;
        foreach (char character in line)
            field.text += character;
        // Focus is cleared before onSubmit runs, so a listener that activates the field again
        // leaves it focused.
        field.DeactivateInputField();
        field.onSubmit.Invoke(field.text);
    }

    private void Print()
    {
        // IdleCam shows all four screens; every other camera shows only its own, and a camera of
        // another name prints just the header, the congrats line and the sounds.
        string live = Camera.main.GetComponent<CinemachineBrain>().ActiveVirtualCamera.name;
        m_out.WriteLine($"==== {live} ====");
        if (live == "IdleCam" || live == "ConsoleCam")
            PrintConsole(Object.FindObjectsOfType<ConsoleTester>().Single());
        if (live == "IdleCam" || live == "ChatCam")
            PrintChat(Object.FindObjectsOfType<ChatUI>().Single());
        if (live == "IdleCam" || live == "SlackCam")
            PrintChannels(Object.FindObjectsOfType<ZlackUI>().Single());
        if (live == "IdleCam" || live == "ChartCam")
            PrintChart();
        // Printed whatever camera is live.
        if (Locator.GameManager.congratsScreen.activeSelf)
            m_out.WriteLine("[congrats] All three employees identified. Congratulations!");
        // Sounds are grouped by clip name in first-played order, so three keystrokes print as
        // "[sound] keystroke x3".
        foreach (IGrouping<string, string> sound in m_sounds.GroupBy(s => s))
            m_out.WriteLine($"[sound] {sound.Key} x{sound.Count()}");
        m_sounds.Clear();
    }

    private void PrintConsole(ConsoleTester console)
    {
        m_out.WriteLine("[console] " + console.CurrentPathText.text);
        m_out.WriteLine("status: " + Show(console.StatusText.text));
        // The underscore marks a focused field; otherwise the hint says Enter is needed before
        // typing.
        m_out.WriteLine("> " + console.InputField.text + (console.InputField.isFocused ? "_" : "   (Enter to type)"));
        // An active file text is shown with its scroll offset; otherwise the folder's entries are
        // listed on one line.
        if (console.FileText.gameObject.activeInHierarchy)
            m_out.WriteLine($"-- file, scrolled {console.FileTextScroll.content.anchoredPosition.y} --\n{console.FileText.text}");
        else
            m_out.WriteLine(string.Join("  ", console.FolderIconParent.GetComponentsInChildren<FileEntryUI>()
                .Select(entry => $"[{entry.Icon.sprite?.name}] {entry.Filename.text}")));
    }

    private void PrintChat(ChatUI chat)
    {
        // An open conversation prints its bubbles; otherwise the conversation list is printed.
        if (Office.Get<GameObject>(chat, "m_messages").activeSelf)
        {
            RectTransform root = Office.Get<RectTransform>(chat, "m_messagesRoot");
            m_out.WriteLine($"[chat] {Office.Get<TMP_Text>(chat, "m_name").text}, scrolled {root.anchoredPosition.y}, height {root.sizeDelta.y}");
            // Bubbles are sorted by descending y so the topmost comes first, and those whose name
            // starts with "MessageRight" are indented as the player's own.
            foreach (RectTransform bubble in root.Cast<RectTransform>().OrderByDescending(b => b.anchoredPosition.y))
                m_out.WriteLine($"{(bubble.name.StartsWith("MessageRight") ? "      you>" : "<")} {bubble.gameObject.GetComponentInChildren<TMP_Text>().text}  (y {bubble.anchoredPosition.y}, h {bubble.sizeDelta.y})");
            return;
        }
        // The cursor row is found by exact equality of y positions: with slots at 0, -40 and -80,
        // a cursor at -40 marks the second slot.
        float cursor = Office.Get<RectTransform>(chat, "m_cursor").anchoredPosition.y;
        m_out.WriteLine("[chat] conversations");
        foreach (ConversationSlot slot in Office.Get<ConversationSlot[]>(chat, "m_slots").Where(s => s.Root.gameObject.activeSelf))
            m_out.WriteLine((slot.Root.anchoredPosition.y == cursor ? "> " : "  ") + slot.Name.text);
    }

    private void PrintChannels(ZlackUI channels)
    {
        // Colour marks turn into asterisks, so a highlighted channel reads "*# general*".
        m_out.WriteLine("[channels] " + string.Join("  ", Office.Get<ChannelSlot[]>(channels, "m_channels").Select(c => Show(c.Text.text)))
            + ", scrolled " + Office.Get<ScrollRect>(channels, "m_scrollRect").content.anchoredPosition.y);
        // Only active message texts are printed, in field order.
        foreach (TMP_Text message in Office.Get<TMP_Text[]>(channels, "m_bodyMessages").Where(m => m.gameObject.activeSelf))
            m_out.WriteLine(Show(message.text));
    }

    private void PrintChart()
    {
        foreach (OrganigramEmployeeNode node in Object.FindObjectsOfType<OrganigramEmployeeNode>())
        {
            RawImage real = Office.Get<RawImage>(node, "m_RealPicture");
            // The real picture is printed once its object is active, otherwise the shadow.
            RawImage picture = real.gameObject.activeSelf ? real : Office.Get<RawImage>(node, "m_ShadowPicture");
            m_out.WriteLine($"[chart] {Office.Get<TMP_Text>(node, "m_RoleText").text} | " + string.Join(" | ",
                new[] { "m_FirstNameText", "m_SurnameText", "m_UsernameText" }.Select(f => Show(Office.Get<TMP_Text>(node, f).text)))
                + $" | picture {picture.texture.name}");
        }
    }

    /// <summary>Rich text's colour marks are drawn as asterisks.</summary>
    private static string Show(string text) => Regex.Replace(text, "</?color[^>]*>", "*");
}
