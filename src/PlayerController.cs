/*
 * Drives the player's climbing cycle. StartPlayerToolFunction makes the hand spin each frame.
 * PlayerToolController reports a tool hit through StopPlayerToolFunction, and a hit that holds
 * makes the model body dynamic and spinning in the air. OnModelColliderEnter2D ends the flight on
 * layer-8 ground, scores it and snaps the player back onto the surface. Raycast helpers align the
 * root to a terrain normal and record the pose in LevelManager. KillPlayer chooses between a first
 * knock-back, a final game over and a return from the hidden level.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so with several instances the last one to wake is the one other scripts
	/// reach.
	/// </summary>
	public static PlayerController Instance;
	public PlayerToolController PlayerToolController;
	public Transform PlayerHandTransform;
	public Transform PlayerModelTransform;
	public Transform PlayerChildTransform;
	public Rigidbody2D m_Rigidbody2D;
	public Vector3 m_DefaultHandAngles;
	/// <summary>
	/// Mask value 256 is bit 8, so every terrain ray here hits only layer 8, the same layer
	/// OnModelColliderEnter2D accepts.
	/// </summary>
	private LayerMask m_RayTerrainLayer = 256;
	[SerializeField]
	private LearnManager m_LearnManager;
	[SerializeField]
	private Rigidbody2D m_ModelRigidbody2D;
	[SerializeField]
	private CapsuleCollider2D m_Collider2D;
	[SerializeField]
	private float m_ToolRotateSpeed;
	/// <summary>
	/// Copy of the inspector speed taken in Awake; StartPlayerToolFunction restores
	/// m_ToolRotateSpeed from it before possibly adding 160, so the boost never accumulates across
	/// attempts.
	/// </summary>
	private float m_DefaultToolRotateSpeed;
	[SerializeField]
	private float m_ReadyToolSpeed;
	[SerializeField]
	private float m_DiedRotateSpeed;
	[SerializeField]
	private float m_SkyRotateSpeed;
	[SerializeField]
	private float m_PlayerShakeDistance;
	[SerializeField]
	private float m_HandShakeDistance;
	/// <summary>
	/// Read in Update only when LevelManager is neither sky-rotating nor game over; it jitters the
	/// root and hand around the current shake baseline.
	/// </summary>
	public bool m_IsShake;
	/// <summary>
	/// Cleared after landing on an object tagged Enemy_LandSlideStone; PlayerToolController reads
	/// it before saving a hold as the last position.
	/// </summary>
	public bool m_CanSave = true;
	private bool m_IsDied;
	[Header("角色配置")]
	[SerializeField]
	private SpriteRenderer m_PlayerModelSprite;
	[SerializeField]
	private SpriteRenderer[] m_PlayerHandSprite;
	[SerializeField]
	private SpriteRenderer m_PlayerToolSprite;
	/// <summary>
	/// m_IsRotateTool spins the hand each frame; m_IsSkyRotate spins or tilts the model in flight
	/// and is the gate OnModelColliderEnter2D requires before it handles a landing.
	/// </summary>
	public bool m_IsRotateTool;
	public bool m_IsSkyRotate;

	private void Awake()
	{
		PlayerController.Instance = this;
		GlobalManager.ChangeAllTag(base.transform, base.gameObject.tag);
		GlobalManager.ChangeAllLayer(base.transform, 9);
		this.m_DefaultToolRotateSpeed = this.m_ToolRotateSpeed;
	}

	private void Start()
	{
		// Snaps to the ground under the scene start first, so LevelManager has a last position
		// even when no checkpoint loads.
		this.AwakeUpdateRaycastPosition();
		if (LevelManager.Instance.m_LevelMode)
		{
			Vector3 checkPointPosition = PlayerPrefsX.GetVector3("CheckPointPosition");
			Vector3 checkPointAngles = PlayerPrefsX.GetVector3("CheckPointAngle");
			// A zero position is treated as no saved checkpoint, leaving the start placement as it
			// is.
			if (checkPointPosition == Vector3.zero)
			{
				return;
			}
			UnityEngine.Debug.Log("loadlastposition!!");
			base.transform.position = checkPointPosition;
			base.transform.eulerAngles = checkPointAngles;
			// Runs again so the raycasts start from the loaded checkpoint and LevelManager's last
			// position and shake baseline match it.
			this.AwakeUpdateRaycastPosition();
		}
	}

	private void Update()
	{
		// Rotates by -m_ToolRotateSpeed degrees per second about z while the tool is being aimed.
		if (this.m_IsRotateTool)
		{
			this.PlayerHandTransform.Rotate(0f, 0f, -1f * Time.deltaTime * this.m_ToolRotateSpeed);
		}
		if (this.m_IsSkyRotate)
		{
			RaycastHit2D raycastHit2D;
			Quaternion rotation = Quaternion.identity;
			// A 2-unit ray to the right of the model; on a hit the model eases toward the surface
			// orientation with a 20×deltaTime lerp factor instead of spinning.
			raycastHit2D = Physics2D.Raycast(this.PlayerModelTransform.position, Vector2.right, 2f, this.m_RayTerrainLayer);
			if (raycastHit2D)
			{
				// n × (forward × n) is forward projected onto the plane normal to n, so
				// LookRotation with n as up stands the object upright on the surface; the same
				// construction recurs in every placement below.
				rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
				this.PlayerModelTransform.rotation = Quaternion.Lerp(this.PlayerModelTransform.rotation, rotation, 20f * Time.deltaTime);
			}
			else if (this.PlayerToolController.transform.localScale.y > this.PlayerToolController.m_MaxLocalScale * 0.3f)
			{
				// A tool longer than 30% of m_MaxLocalScale keeps the base sky spin; e.g. with max
				// 10, scale 4 spins at m_SkyRotateSpeed while scale 2 takes the else branch at 1.5
				// times that.
				this.PlayerModelTransform.Rotate(0f, 0f, -1f * Time.deltaTime * this.m_SkyRotateSpeed);
			}
			else
			{
				this.PlayerModelTransform.Rotate(0f, 0f, -1.5f * Time.deltaTime * this.m_SkyRotateSpeed);
			}
		}
		if (LevelManager.Instance.m_OperationDown)
		{
			// While input is held the hand eases back: a tool at least 70% of max aims at
			// m_DefaultHandAngles, a shorter one 20 degrees lower, e.g. default z 60 gives a
			// target z of 40.
			if (this.PlayerToolController.transform.localScale.y >= this.PlayerToolController.m_MaxLocalScale * 0.7f)
			{
				this.PlayerHandTransform.localEulerAngles = Vector3.LerpUnclamped(this.PlayerHandTransform.localEulerAngles, this.m_DefaultHandAngles, this.m_ReadyToolSpeed * Time.deltaTime);
			}
			else
			{
				this.PlayerHandTransform.localEulerAngles = Vector3.LerpUnclamped(this.PlayerHandTransform.localEulerAngles, new Vector3(0f, 0f, this.m_DefaultHandAngles.z - 20f), this.m_ReadyToolSpeed * Time.deltaTime);
			}
		}
		// Either LevelManager flag tumbles PlayerChildTransform at 10×m_DiedRotateSpeed degrees
		// per second, and it takes priority over the shake.
		if (LevelManager.Instance.m_IsSkyRotate || LevelManager.Instance.m_IsGameOver)
		{
			this.PlayerChildTransform.Rotate(0f, 0f, 10f * Time.deltaTime * this.m_DiedRotateSpeed);
		}
		else if (this.m_IsShake)
		{
			// Shake is re-rolled every frame, not smoothed: root z within ±m_PlayerShakeDistance
			// of the baseline the raycast helpers record, hand z within ±m_HandShakeDistance of
			// zero.
			float z = LevelManager.Instance.m_DefaultShakeAngles.z;
			base.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(z - this.m_PlayerShakeDistance, z + this.m_PlayerShakeDistance));
			this.PlayerHandTransform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-this.m_HandShakeDistance, this.m_HandShakeDistance));
		}
	}

	/// <summary>
	/// Both hand renderers get the same sprite; the array needs at least two entries.
	/// </summary>
	public void ChangePlayerSkin(Sprite _Model, Sprite _Hand)
	{
		this.m_PlayerModelSprite.sprite = _Model;
		this.m_PlayerHandSprite[0].sprite = _Hand;
		this.m_PlayerHandSprite[1].sprite = _Hand;
	}

	public void ChangePlayerToolSkin(Sprite _Tool)
	{
		this.m_PlayerToolSprite.sprite = _Tool;
	}

	/// <summary>
	/// Invoked 1.3 s after a first death; skipped if a final game over happened meanwhile.
	/// </summary>
	private void INVOKE_ShowFirstGameOverUI()
	{
		if (LevelManager.Instance.m_IsGameOver)
		{
			return;
		}
		LevelManager.Instance.m_FirstGameOverUIObject.SetActive(true);
	}

	/// <summary>
	/// Invoked 0.5 s after dying in the hidden level: places the player back on main terrain and
	/// reopens the input KillPlayer blocked.
	/// </summary>
	private void INVOKE_HiddenTerrainKill()
	{
		this.UpdateHiddenBackRaycastPosition();
		LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Ignored while game over or while a first-death knock-back waits on m_IsWait, so repeated
	/// hits within one death do nothing.
	/// </summary>
	public void KillPlayer(bool _needRestart = true)
	{
		if (LevelManager.Instance.m_IsGameOver)
		{
			return;
		}
		if (LevelManager.Instance.m_IsWait)
		{
			return;
		}
		GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[8], 1f);
		// Vibrates when the stored flag is missing or 0.
		if (PlayerPrefs.GetInt("GameVibrateFlag", 0) == 0)
		{
			UnityEngine.Handheld.Vibrate();
		}
		// Dying in the hidden level ends that level instead of the run: input is blocked, the
		// background shown, and a single pending return is rescheduled.
		if (HiddenLevelManager.Instance.m_PlayerInHidden)
		{
			HiddenLevelManager.Instance.m_PlayerInHidden = false;
			HiddenLevelManager.Instance.StopHiddenLevel();
			LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = false;
			LevelManager.Instance.m_HiddenBackgroundUIObject.SetActive(true);
			base.CancelInvoke("INVOKE_HiddenTerrainKill");
			base.Invoke("INVOKE_HiddenTerrainKill", 0.5f);
			return;
		}
		// Normal death: aiming and flight stop and the tool is hidden before one of the two
		// outcomes is chosen.
		LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = false;
		this.PlayerToolController.gameObject.SetActive(false);
		this.m_IsRotateTool = false;
		this.m_IsSkyRotate = false;
		this.PlayerHandTransform.localEulerAngles = Vector3.zero;
		GameSDKState sdkState = GameAddSet.sdkState;
		// For SDK states None or Pay, or one other state when TJCfg.adOpen is false, the
		// first-death chance is removed, so this death goes straight to the final game over.
		if (sdkState == GameSDKState.None || sdkState == GameSDKState.Pay)
		{
			LevelManager.Instance.m_IsFirstGameOver = false;
		}
		else if (sdkState == GameSDKState.Vivo && !TJCfg.adOpen)
		{
			LevelManager.Instance.m_IsFirstGameOver = false;
		}
		// First death: m_IsWait blocks further kills, LevelManager.m_IsSkyRotate makes Update
		// tumble the child, and the UI appears after 1.3 s; the flag is cleared so the next death
		// is final.
		if (LevelManager.Instance.m_IsFirstGameOver)
		{
			LevelManager.Instance.m_IsWait = true;
			Rigidbody2D rigidbody2D;
			// The root Rigidbody2D is reused if present and added otherwise; impulses of 5 left
			// and 10 up throw the player back.
			if (base.gameObject.GetComponent<Rigidbody2D>() != null)
			{
				rigidbody2D = base.gameObject.GetComponent<Rigidbody2D>();
			}
			else
			{
				rigidbody2D = base.gameObject.AddComponent<Rigidbody2D>();
			}
			rigidbody2D.AddForce(Vector3.left * 5f, ForceMode2D.Impulse);
			rigidbody2D.AddForce(Vector3.up * 10f, ForceMode2D.Impulse);
			LevelManager.Instance.m_IsSkyRotate = true;
			LevelManager.Instance.m_IsFirstGameOver = false;
			base.Invoke("INVOKE_ShowFirstGameOverUI", 1.3f);
			// Disabling AutoCam leaves the camera in place while the body flies off.
			LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>().enabled = false;
		}
		else
		{
			// Final death: LevelManager runs its game over, and with this capsule collider off the
			// thrown body no longer lands on anything through it.
			LevelManager.Instance.m_FirstGameOverUIObject.SetActive(false);
			LevelManager.Instance.OnGameOver(_needRestart);
			this.m_Collider2D.enabled = false;
			Rigidbody2D rigidbody2D;
			if (base.gameObject.GetComponent<Rigidbody2D>() != null)
			{
				rigidbody2D = base.gameObject.GetComponent<Rigidbody2D>();
			}
			else
			{
				rigidbody2D = base.gameObject.AddComponent<Rigidbody2D>();
			}
			rigidbody2D.AddForce(Vector3.left * 5f, ForceMode2D.Impulse);
			rigidbody2D.AddForce(Vector3.up * 10f, ForceMode2D.Impulse);
			LevelManager.Instance.m_MainCamera.GetComponent<AutoCam>().enabled = false;
			this.PlayerHandTransform.localEulerAngles = new Vector3(0f, 0f, 200f);
		}
	}

	public void StartPlayerToolFunction()
	{
		// Each attempt starts from the default speed; a tool at most 40% of max adds 160 degrees
		// per second, e.g. max 10 and scale 4 (4 <= 4.0) gets the boost.
		this.m_ToolRotateSpeed = this.m_DefaultToolRotateSpeed;
		this.m_IsRotateTool = true;
		if (this.PlayerToolController.transform.localScale.y <= this.PlayerToolController.m_MaxLocalScale * 0.4)
		{
			this.m_ToolRotateSpeed += 160f;
		}
	}

	/// <summary>
	/// Called by PlayerToolController on a tool hit; _CanJump carries whether that hit holds.
	/// </summary>
	public void StopPlayerToolFunction(bool _CanJump = true)
	{
		this.m_IsRotateTool = false;
		// A holding hit launches after 0.2 s; cancelling first keeps only one pending launch if
		// hits repeat within that delay.
		if (_CanJump)
		{
			GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[1], 1f);
			GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[2], 1f);
			base.CancelInvoke("INVOKE_StopPlayerToolFunction");
			base.Invoke("INVOKE_StopPlayerToolFunction", 0.2f);
			return;
		}
		// A non-holding hit ends the attempt on the spot: tool hidden, hand reset and input
		// reopened.
		this.PlayerToolController.gameObject.SetActive(false);
		this.PlayerHandTransform.localEulerAngles = Vector3.zero;
		LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;
		GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[5], 1f);
	}

	/// <summary>
	/// Lets physics move the model and turns on the flight spin in Update, which
	/// OnModelColliderEnter2D requires.
	/// </summary>
	private void INVOKE_StopPlayerToolFunction()
	{
		this.m_ModelRigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		this.m_IsSkyRotate = true;
	}

	/// <summary>
	/// Does nothing unless the model is in flight and the other object is on layer 8, so contacts
	/// after the landing has been handled are ignored.
	/// </summary>
	public void OnModelColliderEnter2D(Collision2D col, bool IsDied = false, bool IsTerrain = false)
	{
		if (!this.m_IsSkyRotate)
		{
			return;
		}
		if (col.gameObject.layer != 8)
		{
			return;
		}
		// Landing reopens input, and saving stays blocked only if the ground is a landslide stone.
		LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts = true;
		if (col.gameObject.tag == "Enemy_LandSlideStone")
		{
			this.m_CanSave = false;
		}
		else
		{
			this.m_CanSave = true;
		}
		if (this.m_LearnManager)
		{
			this.m_LearnManager.OnPlayerModelDown();
		}
		// Score is the tool's y scale rounded to an integer, e.g. 7.6 gives 8.
		ScoreManager.Instance.NewScore(Mathf.RoundToInt(this.PlayerToolController.transform.localScale.y));
		if (IsTerrain)
		{
			GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[3], 1f);
		}
		// Clearing the anchor to Vector3.zero stops PlayerToolController from pivoting the player
		// around the old hit.
		this.PlayerToolController.currentToolRayPoint = Vector3.zero;
		this.m_IsRotateTool = false;
		this.m_IsSkyRotate = false;
		this.PlayerModelTransform.localEulerAngles = Vector3.zero;
		this.PlayerToolController.gameObject.SetActive(false);
		// For a deadly landing only the state reset happens; hand angle and position are left
		// unchanged.
		if (IsDied)
		{
			return;
		}
		this.PlayerHandTransform.localEulerAngles = Vector3.zero;
		RaycastHit2D raycastHit2D;
		Quaternion rotation = Quaternion.identity;
		// Ray from the root toward the first contact, up to 5 units; on a hit the root moves onto
		// the surface, upright along its normal. Requires at least one contact.
		ContactPoint2D contactPoint2D = col.contacts[0];
		raycastHit2D = Physics2D.Raycast(base.transform.position, contactPoint2D.point - (Vector2)base.transform.position, 5f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
			base.transform.position = raycastHit2D.point;
			base.transform.rotation = rotation;
		}
	}

	/// <summary>
	/// Initial placement: a 100-unit ray straight down from the root sets orientation, then one
	/// from the model along its own down axis sets position; either step is skipped on a miss.
	/// </summary>
	private void AwakeUpdateRaycastPosition()
	{
		RaycastHit2D raycastHit2D;
		Quaternion rotation = Quaternion.identity;
		raycastHit2D = Physics2D.Raycast(base.transform.position, -Vector2.up, 100f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
			base.transform.rotation = rotation;
		}
		raycastHit2D = Physics2D.Raycast(this.PlayerModelTransform.position, -this.PlayerModelTransform.up, 100f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			base.transform.position = raycastHit2D.point;
		}
		// Each placement helper ends by recording the pose as LevelManager's last position and as
		// the baseline the shake jitters around.
		LevelManager.Instance.m_LastPlayerPosition = base.transform.position;
		LevelManager.Instance.m_LastPlayerAngles = base.transform.eulerAngles;
		LevelManager.Instance.m_DefaultShakeAngles = base.transform.eulerAngles;
	}

	/// <summary>
	/// Resnaps only while the tool is rotating; otherwise the call does nothing.
	/// </summary>
	public void TUpdateRaycastPosition()
	{
		if (this.m_IsRotateTool)
		{
			this.UpdateRaycastPosition();
		}
	}

	/// <summary>
	/// A ray 6 units to the right sets orientation from that surface, then one 3 units along the
	/// new down axis sets position; a miss skips that step but the pose is still recorded.
	/// </summary>
	public void UpdateRaycastPosition()
	{
		RaycastHit2D raycastHit2D;
		Quaternion rotation = Quaternion.identity;
		raycastHit2D = Physics2D.Raycast(base.transform.position, Vector2.right, 6f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
			base.transform.rotation = rotation;
		}
		raycastHit2D = Physics2D.Raycast(base.transform.position, -base.transform.up, 3f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			base.transform.position = raycastHit2D.point;
		}
		LevelManager.Instance.m_LastPlayerPosition = base.transform.position;
		LevelManager.Instance.m_LastPlayerAngles = base.transform.eulerAngles;
		LevelManager.Instance.m_DefaultShakeAngles = base.transform.eulerAngles;
	}

	/// <summary>
	/// Places the player on hidden-level terrain: a ray from the fixed point (200, 2) cast right up
	/// to 1000 units sets position and orientation together; on a miss the current pose is recorded
	/// as is.
	/// </summary>
	public void UpdateRaycastHiddenTerrainPosition()
	{
		RaycastHit2D raycastHit2D;
		Quaternion rotation = Quaternion.identity;
		Vector3 origin = new Vector3(200f, 2f, 0f);
		raycastHit2D = Physics2D.Raycast(origin, Vector2.right, 1000f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
			base.transform.rotation = rotation;
			base.transform.position = raycastHit2D.point;
		}
		LevelManager.Instance.m_LastPlayerPosition = base.transform.position;
		LevelManager.Instance.m_LastPlayerAngles = base.transform.eulerAngles;
		LevelManager.Instance.m_DefaultShakeAngles = base.transform.eulerAngles;
	}

	/// <summary>
	/// Casts right from x = -100 at a random 20–50 above HiddenLevelManager.m_LastPositionY. A hit
	/// not tagged Terrain raises that Y by 10–30 and retries with a new offset, until terrain is
	/// hit or the ray misses; e.g. Y 40 plus 30 casts at 70, and a raise to 60 makes the next cast
	/// 80–110.
	/// </summary>
	private void UpdateHiddenBackRaycastPosition()
	{
		RaycastHit2D raycastHit2D;
		Quaternion rotation = Quaternion.identity;
		Vector3 origin = new Vector3(-100f, HiddenLevelManager.Instance.m_LastPositionY + UnityEngine.Random.Range(20f, 50f), 0f);
		raycastHit2D = Physics2D.Raycast(origin, Vector2.right, 1000f, this.m_RayTerrainLayer);
		if (raycastHit2D)
		{
			if (raycastHit2D.collider.tag != "Terrain")
			{
				HiddenLevelManager.Instance.m_LastPositionY += UnityEngine.Random.Range(10f, 30f);
				this.UpdateHiddenBackRaycastPosition();
				return;
			}
			rotation = Quaternion.LookRotation(Vector3.Cross(raycastHit2D.normal, Vector3.Cross(base.transform.forward, raycastHit2D.normal)), raycastHit2D.normal);
			base.transform.rotation = rotation;
			base.transform.position = raycastHit2D.point;
		}
		LevelManager.Instance.m_LastPlayerPosition = base.transform.position;
		LevelManager.Instance.m_LastPlayerAngles = base.transform.eulerAngles;
		LevelManager.Instance.m_DefaultShakeAngles = base.transform.eulerAngles;
	}
}
