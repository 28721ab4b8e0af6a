/*
 * Renders a chat channel snapshot into fixed UI slots and scrolls the message list in response to
 * input events. Start subscribes OpenChannel to the console's chat-opened event and the two scroll
 * handlers to input. OnDestroy removes those same three subscriptions. OpenChannel relabels every
 * channel and fills the message slots in order, hiding any slot beyond the snapshot's message
 * count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct ChannelSlot
{
    public string Name;
    public TMP_Text Text;
}

public class ZlackUI : MonoBehaviour
{
    [SerializeField] private ChannelSlot[] m_channels;
    [SerializeField] private TMP_Text[] m_bodyMessages;
    [SerializeField] private ScrollRect m_scrollRect;

    [SerializeField] private float m_scrollSpeed = 1000;

    private void Start()
    {
        Locator.GameManager.Console.ChatOpenedEvent.AddListener(OpenChannel);

        Locator.InputManager.OnZlackUp += ScrollMessagesUp;
        Locator.InputManager.OnZlackDown += ScrollMessagesDown;
    }

    private void OnDestroy()
    {
        Locator.GameManager.Console.ChatOpenedEvent.RemoveListener(OpenChannel);

        Locator.InputManager.OnZlackUp -= ScrollMessagesUp;
        Locator.InputManager.OnZlackDown -= ScrollMessagesDown;
    }

    private void OpenChannel(ZlackChannelSnapshot snapshot)
    {
        foreach (var channel in m_channels)
        {
            // The snapshot name is lowercased but compared case-sensitively, so a configured
            // channel name matches only if it is written in lowercase.
            string activeChannelName = snapshot.ChannelName.ToLower();
            // The active channel gets its whole label coloured; the other channels get only their
            // hash sign coloured.
            if (channel.Name.Equals(activeChannelName))
            {
                channel.Text.text = $"<color=#6FF1EF># {channel.Name}</color>";
            }
            else
            {
                channel.Text.text = $"<color=#6FF1EF>#</color> {channel.Name}";
            }
        }

        int i = 0;
        foreach (var message in m_bodyMessages)
        {
            // Messages beyond the number of slots are never shown. For example, with 5 slots and 7
            // messages, the last two messages are dropped.
            if (i < snapshot.Messages.Count)
            {
                var snapshotMessage = snapshot.Messages[i];
                message.text = $"<color=#6FF1EF>{snapshotMessage.User}</color>\n{snapshotMessage.Message}";
                message.gameObject.SetActive(true);
            }
            else
            {
                message.gameObject.SetActive(false);
            }
            ++i;
        }
    }

    private void ScrollMessagesUp()
    {
        ScrollMessages(-1);
    }

    private void ScrollMessagesDown()
    {
        ScrollMessages(1);
    }

    private void ScrollMessages(int input)
    {
        // Scaling by deltaTime keeps the speed frame-rate independent. At 1000 units per second
        // and 0.016 s per frame, each call moves the content about 16 units.
        var scrollOffset = new Vector2(0f, input * m_scrollSpeed * Time.deltaTime);
        m_scrollRect.content.anchoredPosition += scrollOffset;
    }
}
