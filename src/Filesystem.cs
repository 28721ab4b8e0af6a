/*
 * Holds an in-memory folder tree built from FolderData assets, along with a current folder and its
 * path string. SwitchToAccount replaces the whole tree and resets to root. GetFileAtPath resolves
 * a path against either root or the current folder, and SetPath and GoToRoot move the current
 * folder using that result.
 */
using System.Linq;

public class Filesystem
{   
    private Folder m_ROOT = new Folder();
    private string m_CurrentPath = "./";
    private Folder m_CurrentFolder = new Folder();

    public string CurrentPath => m_CurrentPath;
    public Folder CurrentFolder => m_CurrentFolder;

    public Filesystem()
    {
        m_CurrentFolder = m_ROOT;
    }

    /// <summary>
    /// Builds a fresh tree on each call, so anything added to the previous root through AddFolder
    /// is dropped.
    /// </summary>
    public void SwitchToAccount(FolderData data) 
    {
        m_ROOT = BuildFolder(data);
        m_CurrentPath = "./";
        m_CurrentFolder = m_ROOT;
    }

    /// <summary>
    /// Copies the asset tree recursively: folders recurse, and every other entry must be a
    /// TextFileData because the as-cast result is read directly. Same-named entries in one folder
    /// overwrite each other, and the later one is kept.
    /// </summary>
    private Folder BuildFolder(FolderData data)
    {
        Folder folder = new()
        {
            FILENAME = data.Filename,
        };
        
        foreach(var file in data.Files)
        {
            if(file.FileType == FileType.Folder)
            {
                folder.AddFile(BuildFolder(file as FolderData));
            }           
            else
            {
                TextFile text = new()
                {
                    FILENAME = file.Filename,
                    CONTENTS = (file as TextFileData).Contents
                };
                folder.AddFile(text);
            }
        }
        
        return folder;
    }

    /// <summary>
    /// The special forms are checked first: "./" on its own means root, "." means the current
    /// folder, and ".." means the parent, or the current folder itself when it has no parent.
    /// </summary>
    public File GetFileAtPath(string path)
    {
        // current folder 
        if (path == "./")
            return m_ROOT;
        else if (path == ".")
            return m_CurrentFolder;
        else if (path == "..")
            return m_CurrentFolder.PARENT == null ? m_CurrentFolder : m_CurrentFolder.PARENT;
        
        // For example, "./a/b.txt" gives [".", "a", "b.txt"], while a path made only of slashes
        // gives no tokens and returns null below.
        var pathSplit = path.Split('/', System.StringSplitOptions.RemoveEmptyEntries).ToList();          // Path tokens
        // A leading "./" anchors the walk at root; any other path is relative to the current
        // folder.
        var startFolder = path.StartsWith("./") ? m_ROOT : m_CurrentFolder;

        if (pathSplit.Count <= 0)
            return null; 

        // Every token except the last must name a folder. "." tokens are skipped, and a missing or
        // non-folder step returns null. For the example above, the walk goes from root into a.
        foreach (var pathItem in pathSplit.GetRange(0, pathSplit.Count - 1))                      // All the tokens while ignoring the last
        {  
            if (pathItem == ".")
                continue;
            
            startFolder = startFolder.GetDirectory(pathItem);
            
            if (startFolder == null)
                return null;
        }

        // The last token may name either a file or a folder; for the example, "b.txt" is looked up
        // inside a.
        return startFolder.GetFile(pathSplit[pathSplit.Count - 1]);                               // Last token can be a folder or file
    }

    /// <summary>
    /// Adds under root regardless of the current folder.
    /// </summary>
    public void AddFolder(Folder f)
    {
        m_ROOT.AddFile(f);
    }

    public bool PathExists(string path, string parentPath = "./")
    {   
        return GetFileAtPath(path) != null;
    }

    public void SetPath(string path)
    {
        if (path == ".")
            return;

        // A missing path or one that names a text file leaves the current folder unchanged; the
        // null-conditional makes a missing path compare unequal to Folder.
        if (GetFileAtPath(path)?.FILETYPE != FileType.Folder)
            return;

        // The path is stored exactly as it was passed.
        m_CurrentPath = path;
        m_CurrentFolder = GetFileAtPath(path) as Folder;
    }

    public void GoToRoot()
    {
        m_CurrentPath = "./";
        m_CurrentFolder = m_ROOT;
    }
}
