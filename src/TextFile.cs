/// <summary>
/// In-memory text node built from TextFileData; CONTENTS reads "Contents" until it is assigned.
/// </summary>
public class TextFile : File
{
    private string m_CONTENTS = "Contents";

    public override FileType FILETYPE => FileType.Text;

    public string CONTENTS
    {
        get
        {
            return m_CONTENTS;
        }
        set
        {
            m_CONTENTS = value;
        }
    }
}
