/*
 * Base asset for filesystem entries; FileType tells Filesystem.BuildFolder whether to recurse or
 * copy text.
 */
using UnityEngine;

public abstract class FileData : ScriptableObject
{
    [SerializeField]
    private string m_Filename;

    public string Filename => m_Filename;
    public abstract FileType FileType { get; }
}
