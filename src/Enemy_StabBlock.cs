using UnityEngine;

/// <summary>
/// 尖刺方块
/// </summary>
public class Enemy_StabBlock : MonoBehaviour
{
    /// <summary>
    /// The spikes kill the player.
    /// </summary>
    public void OnStabBlockShot()
    {
        PlayerController.Instance.KillPlayer();
    }
}
