using System.IO;
using System.Linq;
using Xunit;

// The engine's state is static: scene tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player at the office scene as the host builds it: each call plays lines and returns the screen
/// that the last one shows.
/// </summary>
public class Session
{
    private readonly StringWriter m_out = new();
    private readonly Host m_host;

    public string Screen => m_out.ToString();
    public bool Running { get; private set; } = true;

    public Session(params string[] lines)
    {
        m_host = new Host(m_out);
        m_host.Start();
        if (lines.Length > 0)
            Play(lines);
    }

    public string Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            m_out.GetStringBuilder().Clear();
            Running = m_host.Run(line);
        }
        return Screen;
    }

    /// <summary>Focuses the console with Enter before each command, as a player does.</summary>
    public string Type(params string[] commands) => Play(commands.SelectMany(command => new[] { "[enter]", command }).ToArray());
}
