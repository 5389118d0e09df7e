using UnityEngine;

/// <summary>
/// 宝石方块
/// </summary>
public class Enemy_JewelBlock : MonoBehaviour
{
    /// <summary>
    /// Gives one jewel, then becomes plain rock, so a later hit holds and gives nothing.
    /// </summary>
    public void ShotTheJewel()
    {
        JewelManager.Instance.AddJewel(1);
        gameObject.tag = "Untagged";
    }
}
