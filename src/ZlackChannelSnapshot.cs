/*
 * Authored channel asset holding a name, used as the lookup key, and an ordered list of messages.
 * ZlackMessage is a serializable plain class, so each message is stored inline in the channel
 * asset rather than as a separate asset.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "ZlackChannelSnapshot", menuName = "ScriptableObjects/VIZARD/ZlackChannelSnapshot")]
public class ZlackChannelSnapshot : ScriptableObject
{
    [SerializeField]
    private string m_ChannelName;
    [SerializeField]
    private List<ZlackMessage> m_Messages;

    public string ChannelName => m_ChannelName;

    public List<ZlackMessage> Messages => m_Messages;
}

[System.Serializable]
public class ZlackMessage
{
    [SerializeField]
    private string m_User;
    [SerializeField, TextArea(3, 8)]
    private string m_Message;

    public string User => m_User;
    public string Message => m_Message;
}
