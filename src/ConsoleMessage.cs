/*
 * Holds one console message and its type; GetFullMessage adds an "[ERROR]: " prefix for Error
 * messages and returns all others unchanged.
 */
using UnityEngine;

public class ConsoleMessage
{
    private ConsoleMessageType m_MessageType;
    private string m_Message;

    public ConsoleMessage(ConsoleMessageType t, string m)
    {
        m_MessageType = t;
        m_Message = m;
    }

    public string GetFullMessage()
    {
        return $"{(m_MessageType == ConsoleMessageType.Error ? "[ERROR]: " : "")}{m_Message}";
    }
}
