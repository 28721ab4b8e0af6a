/*
 * Loads every EmployeeData asset under the Resources path "Employees/" once, when it is
 * constructed, and indexes each one twice: by Role and by Username.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmployeeDatabase
{
    private Dictionary<string, EmployeeData> m_EmployeeDict;
    private Dictionary<string, EmployeeData> m_UsernameDict;

    public EmployeeDatabase()
    {
        m_EmployeeDict = new Dictionary<string, EmployeeData>();
        m_UsernameDict = new Dictionary<string, EmployeeData>();

        EmployeeData[] data = Resources.LoadAll<EmployeeData>("Employees/");
        
        foreach(EmployeeData emp in data)
        {
            // Dictionary.Add throws on a repeated key, so two assets that share a role or a
            // username stop construction here.
            m_EmployeeDict.Add(emp.Role, emp);
            m_UsernameDict.Add(emp.Username, emp);
        }
    }
    
    public EmployeeData GetEmployeeByRole(string role)
    {
        return GetEmployee(role, m_EmployeeDict);
    }  
    
    public EmployeeData GetEmployeeByUsername(string username)
    {
        return GetEmployee(username, m_UsernameDict);
    }
    
    /// <summary>
    /// Returns null for an unknown key, whereas a null key makes TryGetValue throw.
    /// </summary>
    private EmployeeData GetEmployee(string key, Dictionary<string, EmployeeData> source)
    {
        EmployeeData data = null;
        if(!source.TryGetValue(key, out data))
            return null;
        return data;
    }
}
