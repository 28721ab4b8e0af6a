/*
 * Builds the office scene's object tree by hand: a main camera, five Cinemachine cameras, a gui
 * root holding the congrats, console, chat, channel and chart screens, and a GameManager whose
 * private serialized fields are filled through reflection. Register gives Build to Engine, which
 * runs it inside LoadScene; Wake does nothing while loading, so Awake runs only once the whole
 * tree is wired, root by root in creation order, leaving GameManager last. Objects passed to
 * Engine.Prefab, with their children, stay templates that are neither found nor woken. Get is
 * public so Host reads these same private fields to print the screens.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The office scene as the editor would have saved it: its objects, their components and the
/// serialized fields that wire them. Registered with the stand-in's SceneManager as "Office".
/// </summary>
public static class Office
{
    /// <summary>
    /// One chart card per role, in this order, with the role as its position key.
    /// </summary>
    public static readonly string[] ROLES = { "CEO", "CTO", "Designer" };
    /// <summary>
    /// One channel slot per name, labelled "# general" and "# engineering".
    /// </summary>
    public static readonly string[] CHANNELS = { "general", "engineering" };

    public static void Register() => Engine.RegisterScene("Office", Build);

    private static void Build()
    {
        // Host asks this camera's brain which virtual camera is live.
        new GameObject("Main Camera", typeof(Camera), typeof(CinemachineBrain));
        // GameManager's order: idle, console, chat, chart, slack; the idle one is live at the start.
        CinemachineCamera[] cams = new[] { "IdleCam", "ConsoleCam", "ChatCam", "ChartCam", "SlackCam" }
            .Select(name => new GameObject(name, typeof(CinemachineCamera)).GetComponent<CinemachineCamera>()).ToArray();
        // The other cameras keep priority 0, so the brain picks IdleCam until another camera is
        // raised or prioritized.
        cams[0].Priority.Value = 1;

        GameObject gui = new GameObject("gui");
        // Starts inactive; Host prints the congrats line only once it is activated, and its
        // SceneLoader serves Host's scene command.
        GameObject congrats = Child(gui, "Congrats", typeof(SceneLoader));
        congrats.SetActive(false);
        BuildConsole(Child(gui, "Console"));
        BuildChat(Child(gui, "Chat"));
        BuildChannels(Child(gui, "Zlack"));
        BuildChart(Child(gui, "Chart"));

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // Field names must match exactly: an unknown name makes Field return null and SetValue
        // throw.
        Set(manager, "m_cams", cams);
        Set(manager, "m_gameSettings", ScriptableObject.CreateInstance<GameSettings>());
        Set(manager, "m_mixer", new AudioMixer { name = "Mixer" });
        // A template: the GetComponent result is the AudioEmitter on an object that
        // FindObjectsOfType never returns.
        Set(manager, "m_emitterPrefab", Engine.Prefab(new GameObject("AudioEmitter", typeof(AudioEmitter))).GetComponent<AudioEmitter>());
        manager.initialLocalFolder = Resources.Load<FolderData>("Local/root");
        manager.helpFile = Resources.Load<TextFileData>("Help/help");
        manager.congratsScreen = congrats;
    }

    private static void BuildConsole(GameObject screen)
    {
        ConsoleTester console = screen.AddComponent<ConsoleTester>();
        console.InputField = Child(screen, "Input", typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        console.CurrentPathText = Text(screen, "Path");
        console.StatusText = Text(screen, "Status");
        console.FolderIconParent = Child(screen, "Icons");
        // The entry's Icon and Name children count as prefab too, because isPrefab follows the
        // parent chain.
        GameObject icon = Engine.Prefab(new GameObject("FileEntry", typeof(RectTransform), typeof(FileEntryUI)));
        Set(icon.GetComponent<FileEntryUI>(), "m_Icon", Child(icon, "Icon", typeof(Image)).GetComponent<Image>());
        Set(icon.GetComponent<FileEntryUI>(), "m_Filename", Text(icon, "Name"));
        console.FolderIconPrefab = icon;
        console.FileTextScroll = Scroll(screen);
        // The file text lives under the scroll content and starts hidden, so the console first
        // prints a folder listing.
        console.FileText = Text(console.FileTextScroll.content.gameObject, "FileText");
        console.FileText.gameObject.SetActive(false);
        // 4410 mono samples at 44100 Hz make a 0.1 s keystroke clip.
        console.AudioData = new AudioData { Clip = AudioClip.Create("keystroke", 4410, 1, 44100, false) };
    }

    private static void BuildChat(GameObject screen)
    {
        ChatUI chat = screen.AddComponent<ChatUI>();
        GameObject list = Child(screen, "Conversations");
        Set(chat, "m_conversations", list);
        Set(chat, "m_cursor", Child(list, "Cursor", typeof(RectTransform)).transform);
        // Three slots, placed at y 0, -40 and -80 by Slot.
        Set(chat, "m_slots", Enumerable.Range(0, 3).Select(i => Slot(list, i)).ToArray());

        GameObject messages = Child(screen, "Messages");
        // Hidden at the start, so the chat screen opens on the conversation list.
        messages.SetActive(false);
        Set(chat, "m_messages", messages);
        var header = (RectTransform)Child(messages, "Header", typeof(RectTransform)).transform;
        header.sizeDelta = new Vector2(300f, 40f);
        Set(chat, "m_messageHeader", header);
        Set(chat, "m_name", Text(header.gameObject, "Name"));
        ScrollRect scroll = Scroll(messages);
        Set(chat, "m_messageRect", scroll);
        Set(chat, "m_messagesRoot", scroll.content);
        Set(chat, "m_messageLeftPrefab", Bubble("MessageLeft"));
        // Host tells the sides apart by the "MessageRight" prefix, which the "(Clone)" suffix of
        // an instantiated bubble leaves intact.
        Set(chat, "m_messageRightPrefab", Bubble("MessageRight"));
    }

    private static ConversationSlot Slot(GameObject list, int index)
    {
        GameObject root = Child(list, "Slot" + index, typeof(RectTransform));
        ((RectTransform)root.transform).anchoredPosition = new Vector2(0f, -40f * index);
        // Slots start hidden; Host lists only active ones.
        root.SetActive(false);
        GameObject notification = Child(root, "Notification");
        return new ConversationSlot
        {
            Root = (RectTransform)root.transform,
            Name = Text(root, "Name"),
            Notification = notification,
            NotificationNumber = Text(notification, "Number", "1")
        };
    }

    private static GameObject Bubble(string name)
    {
        GameObject bubble = Engine.Prefab(new GameObject(name, typeof(RectTransform), typeof(TMP_Text)));
        ((RectTransform)bubble.transform).sizeDelta = new Vector2(200f, 0f);
        return bubble;
    }

    private static void BuildChannels(GameObject screen)
    {
        ZlackUI channels = screen.AddComponent<ZlackUI>();
        Set(channels, "m_channels", CHANNELS.Select(name => new ChannelSlot { Name = name, Text = Text(screen, name, "# " + name) }).ToArray());
        ScrollRect scroll = Scroll(screen);
        Set(channels, "m_scrollRect", scroll);
        Set(channels, "m_bodyMessages", Enumerable.Range(0, 4).Select(i => Text(scroll.content.gameObject, "Message" + i)).ToArray());
        // GetComponentsInChildren reaches only active children, and all four are still active
        // here, so every message starts hidden.
        foreach (TMP_Text message in scroll.content.GetComponentsInChildren<TMP_Text>())
            message.gameObject.SetActive(false);
    }

    private static void BuildChart(GameObject screen)
    {
        OrganigramController chart = screen.AddComponent<OrganigramController>();
        GameObject nodes = Child(screen, "Nodes");
        Set(chart, "m_NodesTransform", nodes.transform);
        foreach (string role in ROLES)
        {
            GameObject card = Child(nodes, role);
            OrganigramEmployeeNode node = card.AddComponent<OrganigramEmployeeNode>();
            Set(node, "m_PositionKey", role);
            Set(node, "m_ShadowPicture", Child(card, "Shadow", typeof(RawImage)).GetComponent<RawImage>());
            GameObject real = Child(card, "Real", typeof(RawImage));
            // Hidden at the start, so Host prints the shadow picture's texture until the real one
            // is activated.
            real.SetActive(false);
            Set(node, "m_RealPicture", real.GetComponent<RawImage>());
            Set(node, "m_RoleText", Text(card, "Role"));
            Set(node, "m_FirstNameText", Text(card, "FirstName"));
            Set(node, "m_SurnameText", Text(card, "Surname"));
            Set(node, "m_UsernameText", Text(card, "Username"));
        }
    }

    private static ScrollRect Scroll(GameObject parent)
    {
        ScrollRect scroll = Child(parent, "Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(scroll.gameObject, "Content", typeof(RectTransform)).transform;
        return scroll;
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        // SetParent keeps the world position; new objects sit at the origin, so their local
        // position stays zero.
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static TMP_Text Text(GameObject parent, string name, string text = "")
    {
        TMP_Text child = Child(parent, name, typeof(TMP_Text)).GetComponent<TMP_Text>();
        child.text = text;
        return child;
    }

    /// <summary>Writes a serialized field, as the editor does for the private ones.</summary>
    private static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>Reads a serialized field, as the renderer does to draw a screen.</summary>
    public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

    /// <summary>
    /// Instance fields of any visibility declared on the runtime type, plus inherited public ones;
    /// a private field declared on a base class isn't found and gives null.
    /// </summary>
    private static FieldInfo Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
}
