/*
 * One chart card. Start fetches the employee whose role equals PositionKey, then sets both
 * portrait textures, the true role and "???" placeholders. UpdateData writes the latest answers,
 * even wrong ones, and shows the real portrait only when every field is correct.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class OrganigramEmployeeNode : MonoBehaviour
{
    [SerializeField]
    private string m_PositionKey;
    [SerializeField]
    private RawImage m_ShadowPicture;
    [SerializeField]
    private RawImage m_RealPicture;

    [SerializeField]
    private TMP_Text m_RoleText;

    [SerializeField]
    private TMP_Text m_FirstNameText;
    [SerializeField]
    private TMP_Text m_SurnameText;
    [SerializeField]
    private TMP_Text m_UsernameText;

    public string PositionKey => m_PositionKey;

    void Start()
    {
        EmployeeData data = Locator.GameManager.GetEmployeeByRole(m_PositionKey);
        Initialize(data);
    }

    /// <summary>
    /// data must not be null: an unknown PositionKey makes GetEmployeeByRole return null and the
    /// first line throws. Which portrait is visible before the first UpdateData depends on the
    /// scene.
    /// </summary>
    public void Initialize(EmployeeData data)
    {   
        m_ShadowPicture.texture = data.ShadowPicture;
        m_RealPicture.texture = data.RealPicture;

        // Set role
        m_RoleText.text = data.Role;

        // Set default
        SetFieldText("First Name", "???", m_FirstNameText);
        SetFieldText("Surname", "???", m_SurnameText);
        SetFieldText("Username", "???", m_UsernameText);
    }

    /// <summary>
    /// The role answer is not displayed; the role text keeps the true role set in Initialize.
    /// </summary>
    public void UpdateData(OrgChartProgressEntry progress)
    {
        bool allCorrect = progress.IsAllCorrect();

        // Show on/off
        m_ShadowPicture.gameObject.SetActive(!allCorrect);
        m_RealPicture.gameObject.SetActive(allCorrect);

        // Show even when wrong
        SetFieldText("First Name", progress.FirstNameEntry.Answer, m_FirstNameText);
        SetFieldText("Surname", progress.LastNameEntry.Answer, m_SurnameText);
        SetFieldText("Username", progress.UsernameEntry.Answer, m_UsernameText);
    }

    public void SetFieldText(string fieldName, string fieldValue, TMP_Text fieldText)
    {
        // For example, ("Username", "???") produces "<color=#6FF1EF>Username:</color> ???", a
        // TextMeshPro rich-text label tinted ahead of the value.
        fieldText.text = $"<color=#6FF1EF>{fieldName}:</color> {fieldValue}";
    }
}
