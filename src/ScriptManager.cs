/*
 * Deactivates each GameObject listed in the inspector array once, when Start runs.
 */
using UnityEngine;

public class ScriptManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_ActiveGameObjects;

    void Start()
    {
        for (int i = 0; i < m_ActiveGameObjects.Length; i++)
        {
            m_ActiveGameObjects[i].SetActive(false);
        }
    }
}
