/*
 * Text file asset whose Contents BuildFolder copies into a TextFile; the inspector shows a 15–20
 * line text box.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StaticTextFileData", menuName = "ScriptableObjects/VIZARD/StaticTextFileData")]
public class TextFileData : FileData
{
    [SerializeField, TextArea(15, 20)]
    private string m_Contents;
    public string Contents => m_Contents;
    public override FileType FileType => FileType.Text;
}
