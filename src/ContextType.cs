/// <summary>
/// Five contexts: Idle, Console, Chat, Chart and Slack.
/// </summary>
public enum ContextType
{
    Idle, Console, Chat, Chart, Slack,
}
