/*
 * Settings asset whose input time threshold defaults to 1.0 unless the asset overrides it; it is
 * read-only at runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "ScriptableObjects/GameSettings", order = 1)]
public class  GameSettings : ScriptableObject
{   
    [SerializeField]
    private float m_INPUT_TIME_THRESHOLD = 1.0f;

    public float INPUT_TIME_THRESHOLD => m_INPUT_TIME_THRESHOLD;
}
