/*
 * Connects console identification attempts to the chart display. Awake indexes the child nodes by
 * PositionKey. Start subscribes to the console's event, which exists only after GameManager's
 * Awake has run, and each attempt updates the node whose key equals the employee's role.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OrganigramController : MonoBehaviour
{
    [SerializeField]
    private Transform m_NodesTransform;

    private Dictionary<string, OrganigramEmployeeNode> m_NodeDict;

    void Awake()
    {
        m_NodeDict = new Dictionary<string, OrganigramEmployeeNode>();
        var employeeNodes = m_NodesTransform.GetComponentsInChildren<OrganigramEmployeeNode>();

        foreach(var node in employeeNodes)
        {
            // A repeated PositionKey among the children throws here.
            m_NodeDict.Add(node.PositionKey, node);
        }
    }

    void Start()
    {
        Locator.GameManager.Console.IdentifyAttemptEvent.AddListener(OnIdentifyAttempt);
    }

    private void OnIdentifyAttempt(OrgChartProgressEntry data)
    {
        if(m_NodeDict.TryGetValue(data.TrueData.Role, out var node))
        {
            node.UpdateData(data);
        }

        // Completion is recorded even when no node matches the role.
        if(data.IsAllCorrect())
        {
            // Role IS completed
            Locator.GameManager.SetRoleCompleted(data.TrueData.Role);
        }
    }

    void OnDestroy()
    {
        Locator.GameManager.Console.IdentifyAttemptEvent.RemoveListener(OnIdentifyAttempt);
    }
}
