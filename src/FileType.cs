/// <summary>
/// File kinds: plain text or folder, with None as the default value.
/// </summary>
public enum FileType
{
    None, Text, Folder
}
