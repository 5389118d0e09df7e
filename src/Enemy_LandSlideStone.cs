using UnityEngine;

/// <summary>
/// 滑坡落石 Sits on the stones' parent; each stone holds a Kinematic Rigidbody2D until the slide.
/// </summary>
public class Enemy_LandSlideStone : MonoBehaviour
{
    /// <summary>
    /// 开始滑坡 Every stone turns Dynamic and falls.
    /// </summary>
    public void UpdateLandSlideStone()
    {
        foreach (Transform stone in transform)
        {
            stone.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
