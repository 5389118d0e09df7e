/*
 * Every LateUpdate, resets the object to its starting local position, and passes each 2D collision
 * entry to PlayerController.Instance.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    private Vector3 m_DefaultVector3;

    void Start()
    {
        m_DefaultVector3 = transform.localPosition;
    }

    void LateUpdate()
    {
        transform.localPosition = m_DefaultVector3;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        PlayerController.Instance.OnModelColliderEnter2D(col);
    }
}
