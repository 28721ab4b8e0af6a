/*
 * Editor-authored asset for one employee: first name, surname, username, password, role, an
 * account folder and two portraits. Each field is private and serialized and exposed read-only.
 * EmployeeDatabase indexes these assets by Role and by Username, and an organigram node shows
 * ShadowPicture until every answer is correct and RealPicture after that.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EmployeeData", menuName = "ScriptableObjects/VIZARD/EmployeeData")]
public class EmployeeData : ScriptableObject
{
    [SerializeField]
    private string m_FirstName;
    [SerializeField]
    private string m_Surname;
    [SerializeField]
    private string m_Username;
    [SerializeField]
    private string m_Password;
    [SerializeField]
    private string m_Role;
    [SerializeField]
    private FolderData m_AccountFolder;
    [SerializeField]
    private Texture2D m_shadowPicture;
    [SerializeField]
    private Texture2D m_realPicture;

    public string FirstName => m_FirstName;
    public string Surname => m_Surname;
    public string Username => m_Username;
    public string Password => m_Password;
    public string Role => m_Role;
    public FolderData AccountFolder => m_AccountFolder;
    public Texture2D ShadowPicture => m_shadowPicture;
    public Texture2D RealPicture => m_realPicture;
}
