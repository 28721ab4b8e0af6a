/*
 * Base type for filesystem entries with a name, a parent link and a type set by subclasses.
 * GetFullPath pushes the entry's own name, then each parent name up to the first null or
 * empty-named parent, then ".". For "a.txt" in "docs" under an empty-named root it yields
 * "./docs/a.txt"; the empty-named root itself yields "./".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class File
{
    private string m_FILENAME = "";
    private File m_PARENT;

    public abstract FileType FILETYPE { get; }

    public string FILENAME { get { return m_FILENAME; } set { m_FILENAME = value; } }
    public File PARENT { get { return m_PARENT; } set { m_PARENT = value; } }

    public string GetFullPath()
    {
        Stack<string> path = new Stack<string>();

        path.Push(m_FILENAME);

        File current = m_PARENT;

        while (current != null && current.FILENAME.Length > 0)
        {
            path.Push(current.FILENAME);
            current = current.PARENT;
        }

        path.Push(".");

        return string.Join("/", path);
    }
}
