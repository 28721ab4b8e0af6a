/*
 * Drives the office scene through Session, which hands the host input lines such as "[alt+w]",
 * "[enter]", "[wait 0.2]" or typed commands and returns only the screen text that the last line
 * produced. Each test builds a fresh Session, so the scene starts again from its boot screen, and
 * reads engine state through Locator, Object.FindObjectsOfType and Office.Get on private fields.
 * Session.Type sends "[enter]" before every command, while Session.Play sends lines as they are,
 * so a command that is played without Enter reaches no console.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Both boss texts appear twice: once as lines of the drawn conversation and once as entries of
    /// the array that ShowMessages hands on.
    /// </summary>
    private const string BOSS_MORNING = "Morning! Your first job: fill in the org chart. Three cards: CEO, CTO and Designer.";
    private const string BOSS_HELP = "Open the console and type help.\nYour local files and the team channels will get you going.";

    [Fact]
    public void BootShowsTheLocalConsoleTheBossChatAndUnknownCards()
    {
        // With no lines, nothing clears the writer, so Screen holds everything that Host.Start
        // drew.
        string screen = new Session().Screen;

        Assert.StartsWith("==== IdleCam ====\n[console] local@VIZARD -- ./\n", screen);
        Assert.Contains("[uiFile] todo.txt  [uiFolder] docs\n[chat] conversations\n> Boss\n", screen);
        // Every role in Office.ROLES starts as an unknown card: three "???" fields and a shadow
        // picture.
        foreach (string role in Office.ROLES)
            Assert.Contains($"[chart] {role} | *First Name:* ??? | *Surname:* ??? | *Username:* ??? | picture shadow\n", screen);
    }

    // From the screen that the first key reaches, Alt+W, Alt+A, Alt+S and Alt+D lead to these cameras.
    [Theory]
    [InlineData("", "ConsoleCam", "ChatCam", "SlackCam", "ChartCam")]
    [InlineData("[alt+w]", "ChatCam", "SlackCam", "ConsoleCam", "ChartCam")]
    [InlineData("[alt+a]", "ChatCam", "ChatCam", "SlackCam", "ConsoleCam")]
    [InlineData("[alt+d]", "ChartCam", "ConsoleCam", "ChartCam", "ChartCam")]
    [InlineData("[alt+s]", "ChatCam", "SlackCam", "SlackCam", "ConsoleCam")]
    public void EachScreenLeadsWhereItsStateSays(string arrive, string north, string west, string south, string east)
    {
        // Keys and expected cameras pair by index, so Alt+W is checked against north, Alt+A
        // against west, Alt+S against south and Alt+D against east.
        string[] keys = { "[alt+w]", "[alt+a]", "[alt+s]", "[alt+d]" };
        string[] expected = { north, west, south, east };
        for (int i = 0; i < keys.Length; ++i)
        {
            // A fresh session per key keeps the moves from chaining, and an empty arrival plays no
            // line at all, leaving the boot screen; the "[alt+d]" row shows that from ChartCam
            // only Alt+A moves, to ConsoleCam.
            var session = arrive == "" ? new Session() : new Session(arrive);
            Assert.StartsWith($"==== {expected[i]} ====", session.Play(keys[i]));
        }
    }

    [Fact]
    public void MovingRaisesTheTargetCameraAndReChoosingTheLiveContextChangesNothing()
    {
        // Boot, then Console, then Chat; only the live camera holds priority 99 and the four
        // others hold 0.
        var session = new Session("[alt+w]", "[alt+w]");
        int[] Priorities() => Object.FindObjectsOfType<CinemachineCamera>().Select(cam => cam.Priority.Value).ToArray();
        Assert.Equal(new[] { 0, 0, 99, 0, 0 }, Priorities());

        // Choosing the context that is already live leaves the priorities and the drawn camera as
        // they were.
        Locator.InputManager.ChangeContext(ContextType.Chat);

        Assert.Equal(new[] { 0, 0, 99, 0, 0 }, Priorities());
        Assert.StartsWith("==== ChatCam ====", session.Play("[wait 0]"));

        ((ContextState)Office.Get<Dictionary<string, IState>>(Locator.GameManager, "m_states")["chat"]).TransitionToCamera();

        // The chat state, read under key "chat" from the game manager's private m_states map, is
        // moved to its camera directly above, and the priorities still do not change.
        Assert.Equal(new[] { 0, 0, 99, 0, 0 }, Priorities());
    }

    [Fact]
    public void CdFollowsRelativeRootAndParentPathsAndRefusesFilesAndNothing()
    {
        var session = new Session("[alt+w]");

        // Extra spaces between the command and its path are accepted.
        Assert.Contains("-- ./docs\n", session.Type("cd   docs"));
        Assert.Contains("-- ./docs\nstatus: \n> ", session.Type("cd ./docs"));
        // At the root, ".." stays at the root, so the second ".." gives the same result.
        Assert.Contains("-- ./\n", session.Type("cd .."));
        Assert.Contains("-- ./\n", session.Type("cd .."));
        session.Type("cd docs");
        // A path that starts with "./" is taken from the root and not from the current folder:
        // from ./docs, "./" leads to the root, just as "./docs" at 347 led to ./docs.
        Assert.Contains("-- ./\n", session.Type("cd ./"));
        Assert.Contains("-- ./\nstatus: [ERROR]: path `docs/sticky.txt` is a file.", session.Type("cd docs/sticky.txt"));
        Assert.Contains("status: [ERROR]: path `todo.txt/docs` does not exist.", session.Type("cd todo.txt/docs"));
        Assert.Contains("status: [ERROR]: path `///` does not exist.", session.Type("cd ///"));
        Assert.Contains("status: Usage: cd <path>\n", session.Type("cd"));
        // Both no path and two paths get the usage line.
        Assert.Contains("status: Usage: cd <path>\n", session.Type("cd docs docs"));
        Assert.Contains("status: [ERROR]: Command dir does not exist", session.Type("dir"));
    }

    [Fact]
    public void AnOpenFileShowsItsTextScrollsAndBlocksEveryCommandButClose()
    {
        var session = new Session("[alt+w]");
        Assert.Contains("[ERROR]: path `docs` is not a text file.", session.Type("open docs"));
        Assert.Contains("[ERROR]: path `nothing.txt` does not exist.", session.Type("open nothing.txt"));

        // A file opens scrolled to -20; [w] moves it to -40 and [s] back to -20.
        Assert.Contains("-- file, scrolled -20 --\nDesign team login\nuser: pnair\n", session.Type("open docs/sticky.txt"));
        Assert.Contains("scrolled -40", session.Play("[w]"));
        Assert.Contains("scrolled -20", session.Play("[s]"));
        // Once Enter focuses the console, [w] no longer scrolls the file, which stays at -20.
        Assert.Contains("> _\n-- file, scrolled -20 --", session.Play("[enter]", "[w]"));
        Assert.Contains("status: [ERROR]: Close file before running other commands", session.Play("help"));
        // An unknown command gets its own error, not the close-file one.
        Assert.Contains("status: [ERROR]: Command dir does not exist", session.Type("dir"));

        // After close, the prompt goes back to "(Enter to type)", with the console unfocused, and
        // the folder listing comes back.
        Assert.Contains("status: \n>    (Enter to type)\n[uiFile] todo.txt  [uiFolder] docs", session.Type("close"));
        Assert.Contains("status: [ERROR]: No file open.", session.Type("close"));
        Assert.Contains("Commands\n  cd <path>", session.Type("help"));
        Assert.Contains("[uiFile] todo.txt", session.Type("close"));
    }

    [Fact]
    public void TypingGoesNowhereUntilEnterFocusesTheConsole()
    {
        var session = new Session("[alt+w]");

        // Played without Enter, the command is not run and the folder stays at ./.
        Assert.Contains("-- ./\n", session.Play("cd docs"));
        Assert.Contains("-- ./docs\n", session.Type("cd docs"));
    }

    [Fact]
    public void LoginOpensTheAccountAndLogoutReturnsToTheLocalRoot()
    {
        var session = new Session("[alt+w]");
        session.Type("cd docs");
        const string REFUSED = "status: [ERROR]: username and password combination does not exist";
        // A wrong password and an unknown user get the same message.
        Assert.Contains(REFUSED, session.Type("login pnair teal4"));
        Assert.Contains(REFUSED, session.Type("login nobody teal4ever"));

        string screen = session.Type("login pnair teal4ever");
        // A successful login puts the user in the prompt and resets the folder to the account
        // root, although the session was in docs.
        Assert.Contains("[console] pnair@VIZARD -- ./\nstatus: successfully logged into pnair's account", screen);
        Assert.Contains("[uiFile] profile.txt  [uiFolder] drafts", screen);
        Assert.Contains("Oskar uses his old password again: kernelpanic", session.Type("open ./drafts/notes.txt"));

        session.Type("close", "cd drafts");
        // Logout from the account's drafts folder returns to the local root, not to the local
        // docs.
        Assert.Contains("[console] local@VIZARD -- ./\nstatus: Successfully logged out", session.Type("logout"));
        Assert.Contains("status: [ERROR]: Not logged in", session.Type("logout"));
    }

    [Fact]
    public void ChatOpensTheChannelOnItsScreenAndScrollsIt()
    {
        var session = new Session("[alt+w]");
        Assert.Contains("status: [ERROR]: Channel nowhere does not exist", session.Type("chat nowhere"));

        // The keystroke count is one more than the command's characters: "chat engineering" has
        // 16, giving 17, just as the 7 of "cd docs" give 8 at 494.
        Assert.Equal("==== SlackCam ====\n[channels] *#* general  *# engineering*, scrolled 0\n"
            + "*olindq*\nDeploy is done.\n*olindq*\nThe board minutes are in my account, in board.\n"
            + "[sound] keystroke x17\n", session.Type("chat engineering"));
        Assert.Contains("scrolled -20", session.Play("[w]"));
        Assert.Contains("scrolled 0", session.Play("[s]"));
        // Each played line clears the screen, so what is checked is what the final "[wait 0]"
        // draws, with general now marked and engineering not.
        Assert.Contains("*# general*  *#* engineering", session.Play("[alt+d]", "[enter]", "chat general", "[wait 0]"));
    }

    [Fact]
    public void EnterShowsTheConversationFromTheLastMessageUpAndEscGoesBack()
    {
        var session = new Session("[alt+a]");
        // The list holds only Boss, so [w] keeps the selection there.
        Assert.Contains("> Boss", session.Play("[w]"));

        // Messages are placed from the last one up: each y is the one below plus that one's height
        // plus 5, as 0 + 25 + 5 = 30, 30 + 45 + 5 = 80 and 80 + 25 + 5 = 110; the boss text that
        // holds a line break is drawn 45 high.
        string conversation = "[chat] Boss, scrolled 0, height 180\n"
            + $"< {BOSS_MORNING}  (y 110, h 25)\n"
            + "      you> Where do I start?  (y 80, h 25)\n"
            + $"< {BOSS_HELP}  (y 30, h 45)\n"
            + "      you> On it.  (y 0, h 25)\n";
        Assert.Equal("==== ChatCam ====\n" + conversation, session.Play("[enter]"));
        Assert.Contains("scrolled -20", session.Play("[w]"));
        Assert.Contains("scrolled 0", session.Play("[s]"));
        Assert.Equal("==== ChatCam ====\n[chat] conversations\n> Boss\n", session.Play("[esc]"));
        // Reopening after Esc draws the same view again, scrolled back to 0.
        Assert.Equal("==== ChatCam ====\n" + conversation, session.Play("[enter]"));
    }

    [Fact]
    public void ChatShowMessagesHandsOnTheConversationTextsAndRefusesAnUnknownName()
    {
        // The session is built only so that the Locator services exist.
        new Session();
        string[] shown = null;
        Locator.GameManager.Chat.OnShowMessages += texts => shown = texts;

        Locator.GameManager.Chat.ShowMessages("Boss");

        // The texts come in conversation order, the player's replies included.
        Assert.Equal(new[] { BOSS_MORNING, "Where do I start?", BOSS_HELP, "On it." }, shown);
        Assert.Throws<KeyNotFoundException>(() => Locator.GameManager.Chat.ShowMessages("Nobody"));
    }

    [Fact]
    public void IdentifyFillsTheCardAndOnlyFourRightFieldsCompleteTheRole()
    {
        var session = new Session("[alt+w]");
        Assert.Contains("status: [ERROR]: role Janitor does not exist", session.Type("identify Janitor a b c"));

        // A wrong surname still fills the card and moves to ChartCam, but the picture stays a
        // shadow.
        string screen = session.Type("identify CTO olindq Oskar Lindgren");
        Assert.StartsWith("==== ChartCam ====", screen);
        Assert.Contains("[chart] CTO | *First Name:* Oskar | *Surname:* Lindgren | *Username:* olindq | picture shadow", screen);

        // From ChartCam, Alt+A is the way back to the console.
        session.Play("[alt+a]");
        screen = session.Type("identify CTO olindq Oskar Lindqvist");
        // With role, username, first name and surname all right, the picture shows the username;
        // one role out of three gives no congratulations.
        Assert.Contains("[chart] CTO | *First Name:* Oskar | *Surname:* Lindqvist | *Username:* olindq | picture olindq", screen);
        Assert.DoesNotContain("[congrats]", screen);

        session.Play("[alt+a]");
        Assert.Contains("status: [ERROR]: role CTO has already been identified", session.Type("identify CTO olindq Oskar Lindqvist"));
    }

    [Fact]
    public void TheThirdIdentifiedEmployeeWinsAndStopsTheKeys()
    {
        var session = new Session("[alt+w]");
        session.Type("identify Designer pnair Priya Nair");
        session.Play("[alt+a]");
        session.Type("identify CTO olindq Oskar Lindqvist");
        session.Play("[alt+a]");

        string screen = session.Type("identify CEO hmarsh Helena Marsh");

        Assert.Contains("[chart] CEO | *First Name:* Helena | *Surname:* Marsh | *Username:* hmarsh | picture hmarsh", screen);
        Assert.Contains("[congrats]", screen);
        // After the win, Alt+A leaves the camera on ChartCam, where from 463 it led to the
        // console.
        Assert.StartsWith("==== ChartCam ====", session.Play("[alt+a]"));
    }

    [Fact]
    public void TypingPlaysThroughThePoolAndEndedEmittersAreReused()
    {
        var session = new Session("[alt+w]");
        Transform emitters = Locator.GameManager.transform;

        Assert.Contains("[sound] keystroke x8", session.Type("cd docs"));
        // The emitters are children of the game manager's transform; each of the 8 keystrokes
        // keeps one active while it plays.
        Assert.Equal(8, emitters.Cast<Transform>().Count(emitter => emitter.gameObject.activeSelf));
        session.Play("[wait 0.2]");
        Assert.Equal(0, emitters.Cast<Transform>().Count(emitter => emitter.gameObject.activeSelf));

        session.Type("cd ..");
        // "cd .." has 5 characters and so plays 6 sounds, which the 8 released emitters cover
        // without new ones being made.
        Assert.Equal(8, emitters.Cast<Transform>().Count());
    }

    [Fact]
    public void StopAudiosStopsEverySoundAndReturnsEachToThePool()
    {
        var session = new Session("[alt+w]");
        session.Type("cd docs");
        Transform emitters = Locator.GameManager.transform;

        Locator.AudioController.StopAudios();

        // Stopping must both release each emitter to the pool, which leaves it inactive, and stop
        // its source.
        Assert.All(emitters.Cast<Transform>(), emitter => Assert.False(emitter.gameObject.activeSelf || emitter.GetComponent<AudioEmitter>().IsPlaying));
        session.Type("cd ..");
        Assert.Equal(8, emitters.Cast<Transform>().Count());

        // An emitter stopped before its clip ended, reused for a looping sound, plays on.
        Locator.AudioController.StopAudios();
        // The stub's AudioClip.Create gives 4410 / 44100 = 0.1 s, so after a 0.2 s wait only Loop
        // can keep the source playing.
        Locator.AudioController.Play(new AudioData { Clip = AudioClip.Create("hum", 4410, 1, 44100, false), Loop = true });
        session.Play("[wait 0.2]");
        Assert.Single(emitters.Cast<Transform>(), emitter => emitter.gameObject.activeSelf && emitter.GetComponent<AudioEmitter>().IsPlaying);
    }

    [Fact]
    public void SceneOfficeStartsOverAnUnknownSceneChangesNothingAndQuitEnds()
    {
        var session = new Session("[alt+w]");
        session.Type("cd docs");
        TextWriter error = System.Console.Error;
        var reported = new StringWriter();
        // Standard error is redirected to catch the report of the failed load, and the finally
        // block puts it back even when the assert fails.
        System.Console.SetError(reported);
        try
        {
            // An unknown scene leaves the console where it was, in ./docs.
            Assert.Contains("-- ./docs\n", session.Play("[scene Lobby]"));
        }
        finally
        {
            System.Console.SetError(error);
        }
        Assert.StartsWith("Scene 'Lobby' couldn't be loaded", reported.ToString());

        // Loading Office again starts over from the boot screen with the local account at the
        // root.
        Assert.StartsWith("==== IdleCam ====\n[console] local@VIZARD -- ./\n", session.Play("[scene Office]"));
        Assert.StartsWith("==== ChatCam ====", session.Play("[alt+a]"));

        session.Play("[quit]");
        // Session.Running keeps what Host.Run returned for the last line, which is false after
        // "[quit]".
        Assert.False(session.Running);
    }
}
