/*
 * Shows one filesystem entry as an icon and its name; folders load the Resources sprite
 * "UI/uiFolder" and every other type loads "UI/uiFile".
 */
using UnityEngine;
using UnityEngine.UI;

public class FileEntryUI : MonoBehaviour
{
    [SerializeField] private Image m_Icon;
    [SerializeField] private TMPro.TMP_Text m_Filename;

    public Image Icon { get { return m_Icon; } }
    public TMPro.TMP_Text Filename { get { return m_Filename; } }

    public void InitializeFromFile(File f)
    {
        var type = f.FILETYPE == FileType.Folder ? "uiFolder" : "uiFile";
        m_Icon.sprite = Resources.Load<Sprite>("UI/" + type);
        m_Filename.text = f.FILENAME;
    }
}
