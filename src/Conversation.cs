using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Conversation", menuName = "ScriptableObjects/VIZARD/Conversation")]
public class Conversation : ScriptableObject
{
    /// <summary>
    /// Name is the lookup key for Chat, ConversationsDatabase and the chat slots.
    /// </summary>
    [SerializeField] private string m_name = "";
    [SerializeField] private List<ConversationMessage> m_messages;
    private bool m_hasNewMessages = false;

    public string Name { get { return m_name; } }
    /// <summary>
    /// Returns a fresh array copy on every access; changing that copy leaves the conversation as it
    /// was.
    /// </summary>
    public ConversationMessage[] Messages { get { return m_messages.ToArray(); } }
    public bool HasNewMessages { get { return m_hasNewMessages; } }

    public void AddMessage(string message, bool fromPlayer)
    {
        m_messages.Add(new ConversationMessage()
        {
            Message = message,
            FromPlayer = fromPlayer
        });
        m_hasNewMessages = true;
    }
}
