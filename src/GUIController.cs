/*
 * Looks up the active scene object named "gui" once; GameObject.Find yields null if none exists.
 */
using UnityEngine;

public class GUIController
{
    private GameObject m_guiRoot;

    public GUIController()
    {
        m_guiRoot = GameObject.Find("gui");
    }
}
