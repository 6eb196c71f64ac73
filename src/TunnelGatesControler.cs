using UnityEngine;

/// <summary>
/// The gates at a tunnel's mouth: one lane's gate is open, the other two stand closed as obstacles.
/// PlatformBuilder reads openGateIndex (0 = left lane) to put the gold pocket in the open lane.
/// </summary>
public class TunnelGatesControler : MonoBehaviour
{
    // the closed-gate obstacle of each lane, left to right
    public GameObject[] m_gates;
    public int openGateIndex;

    public void Init(Vector3 pos)
    {
        openGateIndex = Random.Range(0, DynamicPlatform.lineCount);
        for (int i = 0; m_gates != null && i < m_gates.Length; ++i)
        {
            if (m_gates[i] != null)
            {
                m_gates[i].SetActive(i != openGateIndex);
            }
        }
    }
}
