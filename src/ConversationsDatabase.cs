/*
 * Loads every Conversation asset under the Resources folder "Conversations/" at construction and
 * indexes it by name; GetConversation returns null for names it does not hold.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConversationsDatabase
{
    private Dictionary<string, Conversation> m_conversations;

    public ConversationsDatabase()
    {
        m_conversations = new Dictionary<string, Conversation>();

        Conversation[] conversations = Resources.LoadAll<Conversation>("Conversations/");

        foreach (Conversation conversation in conversations)
        {
            // Add throws if two assets share a name, unlike Chat, which keeps the later one.
            m_conversations.Add(conversation.Name, conversation);
        }
    }

    public Conversation GetConversation(string name)
    {
        bool hasConvo = m_conversations.TryGetValue(name, out Conversation conversation);

        return hasConvo ? conversation : null;
    }
}
