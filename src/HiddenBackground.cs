/*
 * Deactivates its own GameObject when DisableThisObject is called.
 */
using UnityEngine;

public class HiddenBackground : MonoBehaviour
{
    public void DisableThisObject()
    {
        gameObject.SetActive(false);
    }
}
