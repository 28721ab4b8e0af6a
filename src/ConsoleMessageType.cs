/// <summary>
/// Two console message kinds: an error or an informational line.
/// </summary>
public enum ConsoleMessageType
{
    Error, Info
}
