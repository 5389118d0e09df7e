/*
 * Casts a ray from the tool tip each frame while input is released, and on the first hit decides
 * by tag whether the tool holds, fires the hit's side effects and particles, and tells
 * PlayerController to launch or give up. A holding hit is stored in currentToolRayPoint, with
 * Vector3.zero meaning none, and the player pivots around it until PlayerController clears it on
 * landing.
 */
using UnityEngine;

public class PlayerToolController : MonoBehaviour
{
	[HideInInspector]
	public bool m_ToolScaleMode;
	public float m_MaxLocalScale;
	public float m_MinLocalScale;
	[SerializeField]
	private Transform m_ToolRayPoint;
	[SerializeField]
	private float m_ToolRayPointLength;
	[SerializeField]
	private float m_ToolRotateAroundSpeed;
	public Vector3 currentToolRayPoint = Vector3.zero;
	/// <summary>
	/// Value 256 masks only layer 8, as in PlayerController.
	/// </summary>
	private LayerMask m_ToolRayLayer = 256;

	private void Update()
	{
		// Pivots the player about the anchor at m_ToolRotateAroundSpeed degrees per second; paused
		// while input is held.
		if (this.currentToolRayPoint != Vector3.zero && !LevelManager.Instance.m_OperationDown)
		{
			PlayerController.Instance.transform.RotateAround(this.currentToolRayPoint, new Vector3(0f, 0f, 1f), -1f * Time.deltaTime * this.m_ToolRotateAroundSpeed);
		}
		if (LevelManager.Instance.m_OperationDown)
		{
			return;
		}
		// No ray while the hand is past 150 degrees.
		if (PlayerController.Instance.PlayerHandTransform.localEulerAngles.z > 150f)
		{
			return;
		}
		RaycastHit2D raycastHit2D = Physics2D.Raycast(this.m_ToolRayPoint.position, this.m_ToolRayPoint.forward, this.m_ToolRayPointLength, this.m_ToolRayLayer);
		// Only a first hit counts; once an anchor is set, later hits are ignored.
		if (raycastHit2D && this.currentToolRayPoint == Vector3.zero)
		{
			bool canHold = this.CheckPlayerToolRayPoint(raycastHit2D.transform);
			if (canHold)
			{
				this.currentToolRayPoint = raycastHit2D.point;
				// The pre-swing pose becomes the last position unless the hit is a landslide stone
				// or the last landing blocked saving.
				if (raycastHit2D.transform.tag != "Enemy_LandSlideStone")
				{
					if (PlayerController.Instance.m_CanSave)
					{
						LevelManager.Instance.m_LastPlayerPosition = PlayerController.Instance.transform.position;
						LevelManager.Instance.m_LastPlayerAngles = PlayerController.Instance.transform.eulerAngles;
					}
				}
			}
			else
			{
				this.currentToolRayPoint = Vector3.zero;
			}
			GlobalManager.InstanceParticles(AssetManager.Instance.m_ParticleObjects[0], raycastHit2D.point);
			GlobalManager.InstanceParticles(AssetManager.Instance.m_ParticleObjects[1], raycastHit2D.point);
			PlayerController.Instance.StopPlayerToolFunction(canHold);
		}
	}

	/// <summary>
	/// Some tags trigger a reaction on the hit object; stone, bird and fire blocks refuse the hold,
	/// and any unlisted tag holds.
	/// </summary>
	private bool CheckPlayerToolRayPoint(Transform _transform)
	{
		switch (_transform.tag)
		{
		case "Enemy_JewelBlock":
			_transform.GetComponent<Enemy_JewelBlock>().ShotTheJewel();
			return true;
		case "Enemy_StoneBlock":
			return false;
		case "Enemy_Bird":
			_transform.GetComponent<Enemy_Bird>().KillBird();
			return false;
		case "Enemy_StabBlock":
			_transform.GetComponent<Enemy_StabBlock>().OnStabBlockShot();
			return true;
		case "Enemy_FireBlock":
			return false;
		case "Enemy_WarningBlock":
			return true;
		case "Enemy_LandSlideStone":
			_transform.parent.GetComponent<Enemy_LandSlideStone>().UpdateLandSlideStone();
			return true;
		}
		return true;
	}
}
