/*
 * Folder asset whose Files list may nest further FolderData and TextFileData assets;
 * Filesystem.BuildFolder walks it recursively into a Folder tree.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AccountData", menuName = "ScriptableObjects/VIZARD/FolderData")]
public class FolderData : FileData
{
    [SerializeField]
    private List<FileData> m_Files;
    public List<FileData> Files => m_Files;
    public override FileType FileType => FileType.Folder;
}
