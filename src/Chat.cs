/*
 * Indexes conversations by name and, on ShowMessages, raises OnShowMessages with the text of each
 * message in stored order. If two conversations share a name, the later one replaces the earlier
 * in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Chat
{
    private Dictionary<string, Conversation> m_conversations;

    public Action<string[]> OnShowMessages;

    public Conversation[] Conversations { get { return m_conversations.Values.ToArray(); } }

    public Chat(Conversation[] conversations)
    {
        m_conversations = new Dictionary<string, Conversation>();

        foreach (Conversation conversation in conversations)
        {
            m_conversations[conversation.Name] = conversation;
        }
    }

    public void ShowMessages(string name)
    {
        // The indexer throws KeyNotFoundException for a name that was not passed to the
        // constructor.
        Conversation conversation = m_conversations[name];
        OnShowMessages?.Invoke(conversation.Messages.Select(message => message.Message).ToArray());
    }
}
