/*
 * Loads every ZlackChannelSnapshot under the Resources path "Channels/" at construction and
 * indexes each by ChannelName; a repeated name throws in Add. GetChannel returns null for an
 * unknown name, and GameManager.GetZlackChannel passes that null on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZlackChannelDatabase
{
    private Dictionary<string, ZlackChannelSnapshot> m_ChannelDict;

    public ZlackChannelDatabase()
    {
        m_ChannelDict = new Dictionary<string, ZlackChannelSnapshot>();

        ZlackChannelSnapshot[] data = Resources.LoadAll<ZlackChannelSnapshot>("Channels/");

        foreach(ZlackChannelSnapshot channel in data)
        {
            m_ChannelDict.Add(channel.ChannelName, channel);
        }
    }

    public ZlackChannelSnapshot GetChannel(string channelName)
    {
        ZlackChannelSnapshot channel = null;
        if (!m_ChannelDict.TryGetValue(channelName, out channel))
            return null;
        return channel;
    }
}
