/*
 * Serializable structs bind chat UI elements to inspector fields and store one chat message
 * flagged by whether the player sent it.
 */
using TMPro;
using UnityEngine;

[System.Serializable]
public struct ConversationSlot
{
    public RectTransform Root;
    public TMP_Text Name;
    public GameObject Notification;
    public TMP_Text NotificationNumber;
}

[System.Serializable]
public struct MessageSlot
{
    public RectTransform Root;
    public TMP_Text Text;
}

[System.Serializable]
public struct ConversationMessage
{
    /// <summary>
    /// The inspector shows this as a text box three to eight lines tall.
    /// </summary>
    [TextArea(3, 8)] public string Message;
    public bool FromPlayer;
}
