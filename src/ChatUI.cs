/*
 * Drives a two-state chat screen: a conversation list moved through with a cursor, and a message
 * view for the selected conversation. Start fills one slot per conversation from
 * Locator.GameManager.Chat and subscribes to the InputManager chat events, which OnDestroy
 * removes. Up and down wrap the cursor in list state and scroll the message content in message
 * state. Enter builds the message view for the slot under the cursor, and back returns to the
 * list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChatUI : MonoBehaviour
{
    public enum ChatState
    {
        Conversation,
        Messages
    }

    [SerializeField] private GameObject m_conversations;
    [SerializeField] private GameObject m_messages;
    [SerializeField] private RectTransform m_cursor;

    [Header("Conversations")]
    [SerializeField] private ConversationSlot[] m_slots;

    [Header("Messages")]
    [SerializeField] private TMPro.TMP_Text m_name;
    [SerializeField] private RectTransform m_messageHeader;
    [SerializeField] private RectTransform m_messagesRoot;
    [SerializeField] private ScrollRect m_messageRect;
    [SerializeField] private float m_scrollSpeed = 1000f;
    [SerializeField] private GameObject m_messageRightPrefab;
    [SerializeField] private GameObject m_messageLeftPrefab;

    private ChatState m_state;
    private int m_cursorIndex;
    /// <summary>
    /// Number of filled slots, used as the modulus when the cursor wraps.
    /// </summary>
    private int m_activeConversations;

    private void Start()
    {
        m_activeConversations = 0;
        Conversation[] conversations = Locator.GameManager.Chat.Conversations;
        for (int i = 0; i < conversations.Length; ++i)
        {
            // m_slots needs at least as many entries as there are conversations, or indexing past
            // its end throws.
            ConversationSlot slot = m_slots[i];
            Conversation conversation = conversations[i];

            slot.Name.text = conversation.Name;
            // The notification is only ever hidden here; slots with new messages keep it as set in
            // the scene.
            if (!conversation.HasNewMessages)
            {
                slot.Notification.SetActive(false);
            }
            slot.Root.gameObject.SetActive(true);
        }
        m_activeConversations = conversations.Length;

        m_cursorIndex = 0;
        m_state = ChatState.Conversation;

        Locator.InputManager.OnChatEnter += SelectConversation;
        Locator.InputManager.OnChatBack += GoBack;
        Locator.InputManager.OnChatUp += ScrollUp;
        Locator.InputManager.OnChatDown += ScrollDown;
    }

    private void OnDestroy()
    {
        Locator.InputManager.OnChatEnter -= SelectConversation;
        Locator.InputManager.OnChatBack -= GoBack;
        Locator.InputManager.OnChatUp -= ScrollUp;
        Locator.InputManager.OnChatDown -= ScrollDown;
    }

    private void SetCursor()
    {
        // Keeps the cursor's x and copies the y of the selected slot.
        m_cursor.anchoredPosition = new Vector2(m_cursor.anchoredPosition.x, m_slots[m_cursorIndex].Root.anchoredPosition.y);
    }

    private void ScrollUp()
    {
        if (m_state == ChatState.Conversation)
        {
            // The second modulo keeps the index non-negative: with 3 conversations and index 0,
            // (-1 % 3) is -1, plus 3 gives 2, and 2 % 3 is 2, so the cursor wraps to the last
            // slot.
            m_cursorIndex = (((m_cursorIndex - 1) % m_activeConversations) + m_activeConversations) % m_activeConversations;
            SetCursor();
        }
        else
        {
            // Distance is scaled by frame time, for example 1000 * 0.016 = 16 units per call;
            // scrolling up moves the content down.
            Vector2 moveTo = new Vector2(0, -1f * m_scrollSpeed * Time.deltaTime);
            m_messageRect.content.anchoredPosition += moveTo;
        }
    }

    private void ScrollDown()
    {
        if (m_state == ChatState.Conversation)
        {
            // With 3 conversations, index 2 becomes 3 % 3 = 0, wrapping to the first slot.
            m_cursorIndex = (((m_cursorIndex + 1) % m_activeConversations) + m_activeConversations) % m_activeConversations;
            SetCursor();
        }
        else
        {
            Vector2 moveTo = new Vector2(0, 1f * m_scrollSpeed * Time.deltaTime);
            m_messageRect.content.anchoredPosition += moveTo;
        }
    }

    private void SelectConversation()
    {
        if (m_state != ChatState.Conversation)
        {
            return;
        }

        m_state = ChatState.Messages;
        ShowMessages();
    }

    private void ShowMessages()
    {
        // Looks the conversation up through GameManager by the name shown in the slot, so slot
        // text must match a conversation name.
        var conversation = Locator.GameManager.GetConversation(m_slots[m_cursorIndex].Name.text);
        // Copies the child list first, then destroys every message object from the previous view.
        m_messagesRoot.Cast<Transform>().ToList()
                      .ForEach(child => 
                      {
                          Destroy(child.gameObject);
                      });
        float y = 0;

        // Walks from the last message to the first, stacking each one at offset y. For text
        // heights 20 then 30, the last message is at y 0 with height 25 and y becomes 30; the one
        // before it is at y 30 with height 35 and y becomes 70.
        for (int i = conversation.Messages.Length - 1; i >= 0; --i)
        {
            var message = conversation.Messages[i];
            var messageContainer = Instantiate(message.FromPlayer ? m_messageRightPrefab : m_messageLeftPrefab);
            messageContainer.transform.SetParent(m_messagesRoot);

            RectTransform containerTransform = messageContainer.GetComponent<RectTransform>();
            // Player messages use the right prefab and are shifted 5 units one way, others 5 units
            // the other; y is set after the height is known.
            containerTransform.anchoredPosition3D = new Vector3(message.FromPlayer ? -5 : 5, 0, 0);
            containerTransform.localScale = new Vector3(1f, 1f, 1f);
            TMPro.TMP_Text messageText = messageContainer.GetComponentInChildren<TMPro.TMP_Text>();
            messageText.text = conversation.Messages[i].Message;
            // Forces a text layout update so preferredHeight reflects the new text in this same
            // frame.
            messageText.ForceMeshUpdate();

            containerTransform.sizeDelta = new Vector2(containerTransform.sizeDelta.x, messageText.preferredHeight + 5f);
            containerTransform.anchoredPosition3D = new Vector3(containerTransform.anchoredPosition3D.x, y, containerTransform.anchoredPosition3D.z);
            y += messageText.preferredHeight + 10f;
        }
        // Content height covers all stacked messages plus the header, so the scroll rect can reach
        // every message.
        m_messagesRoot.sizeDelta = new Vector2(m_messagesRoot.sizeDelta.x, y + m_messageHeader.rect.height);

        m_name.text = conversation.Name;
        m_conversations.SetActive(false);
        m_messages.SetActive(true);
    }

    private void GoBack()
    {
        if (m_state != ChatState.Messages)
        {
            return;
        }

        // Going back always puts the cursor on the first slot, not on the conversation just
        // viewed.
        m_cursorIndex = 0;
        SetCursor();
        m_state = ChatState.Conversation;

        m_messages.SetActive(false);
        m_conversations.SetActive(true);
    }
}
