/*
 * Snapshot of one identification attempt: the employee it should match plus four answered fields.
 * OrganigramController uses TrueData.Role to find the node, shows the answers and records the role
 * complete when IsAllCorrect holds.
 */
using UnityEngine;

public class OrgChartProgressEntry
{
    private EmployeeData m_TrueData;

    private OrgChartFieldEntry m_roleEntry;
    private OrgChartFieldEntry m_usernameEntry;
    private OrgChartFieldEntry m_firstnameEntry;
    private OrgChartFieldEntry m_lastnameEntry;

    public EmployeeData TrueData => m_TrueData;
    public OrgChartFieldEntry RoleEntry => m_roleEntry;
    public OrgChartFieldEntry UsernameEntry => m_usernameEntry;
    public OrgChartFieldEntry FirstNameEntry => m_firstnameEntry;
    public OrgChartFieldEntry LastNameEntry => m_lastnameEntry;

    /// <summary>
    /// The argument order is role, username, first name, last name.
    /// </summary>
    public OrgChartProgressEntry(
        EmployeeData d,
        OrgChartFieldEntry r,
        OrgChartFieldEntry u,
        OrgChartFieldEntry f,
        OrgChartFieldEntry l)
    {
        m_TrueData = d;
        m_roleEntry = r;
        m_usernameEntry = u;
        m_firstnameEntry = f;
        m_lastnameEntry = l;
    }

    public bool IsAllCorrect()
    {
        // True only when all four fields are correct; any null entry throws here.
        return
            m_roleEntry.IsCorrect &&
            m_usernameEntry.IsCorrect &&
            m_firstnameEntry.IsCorrect &&
            m_lastnameEntry.IsCorrect;
    }
}
