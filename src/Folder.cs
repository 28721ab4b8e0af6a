/*
 * A folder node whose children are kept by filename in a dictionary, so names are unique within
 * one folder. AddFile replaces any child with the same name and points the new child's PARENT back
 * to this folder. The lookups return null on a miss, and GetDirectory also returns null when the
 * name belongs to a text file.
 */
using System.Linq;
using System.Collections.Generic;

public class Folder : File
{
    private Dictionary<string, File> m_FILES = new Dictionary<string, File>();

    public override FileType FILETYPE => FileType.Folder;

    public void AddFile(File file)
    {
        m_FILES[file.FILENAME] = file;
        file.PARENT = this;
    }

    public bool ContainsFile(string filename)
    {   
        return m_FILES.ContainsKey(filename);
    }

    public File GetFile(string filename)
    {
        File outFile = null;
        if (!m_FILES.TryGetValue(filename, out outFile))
            return null;

        return outFile;
    }

    public File[] GetFiles()
    {
        return m_FILES.Values.ToArray();
    }

    public Folder GetDirectory(string filename)
    {
        File outFile = GetFile(filename);
        if (outFile != null && outFile.FILETYPE == FileType.Folder)
            return outFile as Folder;

        return null;
    }
}
