/*
 * One answered chart field: the text given and whether it was judged correct, fixed at
 * construction.
 */
using UnityEngine;

public class OrgChartFieldEntry 
{
    private string m_Answer;
    private bool m_IsCorrect;

    public string Answer => m_Answer;
    public bool IsCorrect => m_IsCorrect;

    public OrgChartFieldEntry(string a, bool c)
    {
        m_Answer = a;
        m_IsCorrect = c;
    }
}
