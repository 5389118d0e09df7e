/*
 * Each LateUpdate, sets local position to the target's world x and y, z zero.
 */
using UnityEngine;

public class SkyboxsController : MonoBehaviour
{
    [SerializeField]
    private float m_MoveSpeed;
    [SerializeField]
    private Transform m_Target;

    void LateUpdate()
    {
        transform.localPosition = new Vector3(m_Target.position.x, m_Target.position.y, 0f);
    }
}
