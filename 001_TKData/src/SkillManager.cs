/*
 * Runs three area-of-effect skills (air attack, howitzer, rocket barrage), each in the same
 * sequence: a Ready call, an aiming view, a delayed strike, then damage to enemies. EnterBattle
 * must run first, since it instantiates the skill camera and every skill's props, area markers and
 * explosion effects, all hidden. A Ready call checks the cooldown shared through m_lastAOETime,
 * then records the skill's area marker in m_AOEArea and its strike method in m_AOEAction.
 * EnterAOEView then swaps to the skill camera and routes input to UpdateInput. Releasing the mouse
 * calls LeaveAOEView, which restores the player camera and runs the strike, whose timed steps are
 * queued on TKActionManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 1.AOE
/// </summary>
public class SkillManager : Singleton<SkillManager>
{
	private GameObject m_skillCameraRoot;
	private Camera m_skillCamera;
	private Transform m_camRef;
	/// <summary>
	/// Area marker of the skill being aimed, moved by UpdateInput and read by the strike and damage
	/// steps; it is one of the three area objects, not a copy.
	/// </summary>
	private Transform m_AOEArea;

	/// <summary>
	/// Set on mouse press and cleared on release, so the drag and release branches of UpdateInput
	/// act only after a press seen while aiming.
	/// </summary>
	private bool m_lockTarget = false;
	private SkillCamera m_skillCameraCtl;

	/// <summary>
	/// Strike run by LeaveAOEView, assigned by each Ready method together with m_AOEArea.
	/// </summary>
	private System.Action m_AOEAction;
	
	/// <summary>
	/// Start of the cooldown shared by all three skills, so firing any one of them blocks every
	/// Ready call for m_AOEInterval seconds.
	/// </summary>
	private float m_lastAOETime;
	private float m_AOEInterval = 1;
	/// <summary>When the last rocket barrage's second damage pass has run.</summary>
	private float m_katyushaEndTime;
	
	#region 空袭
	private GameObject m_airAttackRoot;
	private ParticleSystem m_airAttackAreaEffect;
	private GameObject m_airAttackArea;
	#endregion
	
	#region 火炮
	private GameObject m_howitzerRoot;
	private Animation m_howitzerCameraAni;
	private List<Animation> m_howitzerFireAni = new List<Animation>();
	private List<ParticleSystem> m_howitzerEffects = new List<ParticleSystem>();
	private List<AudioSource> m_howitzerAudios = new List<AudioSource>();
	private GameObject m_howitzerArea;
	private int m_howitzerFireIdx;
	private ParticleSystem m_howitzerAreaEffect;
	/// <summary>
	/// Half-extents of the howitzer hit rectangle in the area's local X and Z, read from its
	/// projector in PrepareHowitzer.
	/// </summary>
	private float m_hAttackRangeX;
	private float m_hAttackRangeZ;
	#endregion

	#region 火箭
	private GameObject m_katyushaRoot;
	private Animation m_katyushaCameraAni;
	private List<Animation> m_katyushaFireAni = new List<Animation>();
	private List<ParticleSystem> m_katyushaEffects = new List<ParticleSystem>();
	private List<AudioSource> m_katyushaAudios = new List<AudioSource>();
	private GameObject m_katyushaArea;
	private int m_katyushaFireIdx;
	/// <summary>
	/// Number of launcher pairs, taken from Bomb01's child count; each pair owns four effects, two
	/// animations and two audio sources.
	/// </summary>
	private int m_katyushaNum;
	private ParticleSystem m_katyushaAreaEffect;
	private float m_kAttackRangeX;
	private float m_kAttackRangeZ;
	#endregion

	private void Init()
	{
		m_skillCameraRoot = Object.Instantiate(Resources.Load("Camera/SkillCameraRoot")) as GameObject;
		m_skillCameraRoot.SetActive(false);
		m_skillCameraCtl = m_skillCameraRoot.GetComponent<SkillCamera>();
		m_skillCamera = QuickTool.FindChildRecursively(m_skillCameraRoot.transform, "SkillCamera").GetComponent<Camera>();
		m_camRef = QuickTool.FindChildRecursively(m_skillCameraRoot.transform, "CameraFinalPos");
	}

	/// <summary>
	/// Init must come before the Prepare steps only in that the aiming view later needs
	/// m_skillCamera; each call instantiates a new set of objects.
	/// </summary>
	public void EnterBattle()
	{
		Init();
		PrepareAirAttack();
		PrepareHowitzer();
		PrepareKatyusha();
	}

	/// <summary>
	/// Only the per-launcher lists are emptied, so the next EnterBattle does not append a second
	/// set of entries after the old ones.
	/// </summary>
	public void LeaveBattle()
	{
		m_howitzerEffects.Clear();
		m_howitzerFireAni.Clear();
		m_howitzerAudios.Clear();

		m_katyushaEffects.Clear();
		m_katyushaFireAni.Clear();
		m_katyushaAudios.Clear();
	}

	private void UpdateInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_lockTarget = true;
			m_AOEArea.gameObject.SetActive(true);
		}
		else if (m_lockTarget && Input.GetMouseButton(0))
		{
			// The ray runs from the camera toward the cursor's point on the far clip plane, so its
			// direction matches the cursor under a perspective camera.
			Vector3 farPoint = m_skillCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_skillCamera.farClipPlane));
			RaycastHit info;
			// Only hits on the terrain layer within 500 units move the marker; a cursor over sky
			// or other layers leaves the marker where it was.
			if (Physics.Raycast(m_skillCamera.transform.position, farPoint - m_skillCamera.transform.position, out info, 500, 1 << GameContants.LayerMask_Terrain))
			{
				m_AOEArea.position = info.point;
			}
		}
		else if (m_lockTarget && Input.GetMouseButtonUp(0))
		{
			m_lockTarget = false;
			// Releasing ends aiming and fires the skill at the marker's last position.
			LeaveAOEView();
		}
	}

	private void EnterAOEView()
	{
		// The skill camera starts exactly where the player camera is, and SkillCamera is then
		// given CameraFinalPos as its target.
		MonoSingleton<GameCameraManager>.Instance.EnablePlayerCamera(false);
		BattleBoot.HideBattleUI();

		m_skillCameraRoot.SetActive(true);
		m_skillCameraRoot.transform.position = MonoSingleton<GameCameraManager>.Instance.m_rotateHRoot.position;
		m_skillCameraRoot.transform.rotation = MonoSingleton<GameCameraManager>.Instance.m_rotateHRoot.rotation;
		m_skillCamera.transform.position = MonoSingleton<GameCameraManager>.Instance.m_playerCam.transform.position;
		m_skillCamera.transform.rotation = MonoSingleton<GameCameraManager>.Instance.m_playerCam.transform.rotation;
		m_skillCameraCtl.SetTarget(m_camRef);

		// The marker stays hidden until the next press in UpdateInput shows it.
		m_AOEArea.gameObject.SetActive(false);

		// Aiming input is installed only 0.5 s after the view opens; until then InputManagerRPG
		// keeps its current handler.
		Singleton<TKActionManager>.Instance.AddAction(delegate()
		{
			MonoSingleton<InputManagerRPG>.Instance.SetInputUpdate(UpdateInput);
		}, 0.5f);
	}

	private void LeaveAOEView()
	{
		m_skillCameraRoot.SetActive(false);
		MonoSingleton<GameCameraManager>.Instance.EnablePlayerCamera(true);
		MonoSingleton<InputManagerRPG>.Instance.SetDefaultInput();
		BattleBoot.ShowBattleUI();

		// Runs after the default input is restored, so the strike's own camera work starts from
		// the player camera.
		m_AOEAction();
	}

	#region 空袭

	private void PrepareAirAttack()
	{
		m_airAttackRoot = Object.Instantiate(Resources.Load("Props/AirAttack")) as GameObject;
		m_airAttackRoot.SetActive(false);

		m_airAttackAreaEffect = (Object.Instantiate(Resources.Load("Effects/AirAttackExplosionEffect")) as GameObject).GetComponent<ParticleSystem>();

		m_airAttackArea = Object.Instantiate(Resources.Load("Effects/AreaAirAttack")) as GameObject;
		m_airAttackArea.SetActive(false);

		m_lastAOETime = Time.time;
	}

	public float NormalizedAirAttackTime()
	{
		// Fraction of the shared cooldown already elapsed, capped at 1: with the 1 s interval, 0.4
		// s after a strike it returns 0.4.
		return Mathf.Min(1.0f, (Time.time - m_lastAOETime) / m_AOEInterval);
	}

	public void AirAttackReady()
	{
		if (Time.time - m_lastAOETime < m_AOEInterval)
		{
			return;
		}

		// Later code reads m_AOEArea and m_AOEAction, so both must be set before EnterAOEView.
		m_AOEArea = m_airAttackArea.transform;
		m_AOEAction = AirAttack;
		EnterAOEView();
	}

	private void AirAttack()
	{
		m_AOEArea.gameObject.SetActive(false);

		// The planes spawn at the player camera's rotation root, while the explosion effect plays
		// at the aimed area.
		m_airAttackRoot.transform.position = MonoSingleton<GameCameraManager>.Instance.m_rotateHRoot.position;
		m_airAttackRoot.transform.rotation = MonoSingleton<GameCameraManager>.Instance.m_rotateHRoot.rotation;
		m_airAttackRoot.SetActive(true);

		m_airAttackAreaEffect.transform.position = m_AOEArea.position;
		m_airAttackAreaEffect.transform.rotation = m_AOEArea.rotation;
		m_airAttackAreaEffect.Play();
		Animation[] animations = m_airAttackRoot.GetComponentsInChildren<Animation>();
		for (int i = 0; i < animations.Length; i++)
		{
			animations[i].Play("p47fly");
		}
		m_airAttackRoot.audio.Play();

		// Restarting the cooldown here means the 1.5 s wait before damage counts toward it.
		m_lastAOETime = Time.time;
		Singleton<TKActionManager>.Instance.AddAction(AirAttackNow, 1.5f);
	}

	private void AirAttackNow()
	{
		// The live list: a unit destroyed here leaves it at once, so the skills loop from its end.
		List<EasyUnitRPG> enemies = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy);
		for (int i = enemies.Count - 1; i >= 0; i--)
		{
            // Hits enemies within 100 units of the area's centre, compared as squared distances
            // (100 × 100 = 10000) to avoid a square root.
            if ((m_airAttackArea.transform.position - enemies[i].transform.position).sqrMagnitude < 100 * 100)
            {
                enemies[i].ProcessMsg((int)E_Msg_EasyUnitRPG.UnderAirAttack, null);
            }
		}
	}
	#endregion

	#region 火炮
	private void PrepareHowitzer()
	{
		m_howitzerRoot = Object.Instantiate(Resources.Load("Props/Howitzer")) as GameObject;
		for (int i = 0; i < m_howitzerRoot.transform.childCount; i++)
		{
			Transform child = m_howitzerRoot.transform.GetChild(i);
			// Only direct children named PFB_liudanpao become guns, so the three howitzer lists
			// stay index-aligned, one entry per gun.
			if (child.name == "PFB_liudanpao")
			{
				m_howitzerFireAni.Add(child.animation);
				m_howitzerAudios.Add(child.audio);
				m_howitzerEffects.Add(child.Find("ptl_LiudanFire").GetComponent<ParticleSystem>());
			}
		}

		m_howitzerCameraAni = QuickTool.FindChildRecursively(m_howitzerRoot.transform, "Camera").animation;
		m_howitzerCameraAni.gameObject.SetActive(false);

		m_howitzerArea = Object.Instantiate(Resources.Load("Effects/AreaHowitzerAttack")) as GameObject;
		// The projector's orthographic size is its half-height, so the hit zone is a rectangle;
		// with size 10 and aspect 1.5 it spans |x| < 10 and |z| < 15 in the area's local space.
		m_hAttackRangeX = m_howitzerArea.GetComponentInChildren<Projector>().orthoGraphicSize;
		m_hAttackRangeZ = m_hAttackRangeX * m_howitzerArea.GetComponentInChildren<Projector>().aspectRatio;
		m_howitzerArea.SetActive(false);

		m_howitzerAreaEffect = (Object.Instantiate(Resources.Load("Effects/HowitzerExplosionEffect")) as GameObject).GetComponent<ParticleSystem>();

		m_howitzerRoot.SetActive(false);
	}

	public void HowitzerAttackReady()
	{
		if (Time.time - m_lastAOETime < m_AOEInterval)
		{
			return;
		}

		m_AOEArea = m_howitzerArea.transform;
		m_AOEAction = HowtizerAttack;
		EnterAOEView();
	}

	private void HowtizerAttack()
	{
		if (Time.time - m_lastAOETime < m_AOEInterval)
		{
			return;
		}
		
		MonoSingleton<GameCameraManager>.Instance.ResetCamera();
		
		m_howitzerRoot.SetActive(true);
		m_howitzerCameraAni.gameObject.SetActive(true);
		m_howitzerCameraAni.Play();

		m_lastAOETime = Time.time;
		m_howitzerFireIdx = 0;
		// Area explosion after 0.5 s; that step then queues the staggered gun fire and the damage
		// pass.
		Singleton<TKActionManager>.Instance.AddAction(HowitzerAttackNow, 0.5f);
	}

	private void HowitzerAttackNow()
	{
		m_AOEArea.gameObject.SetActive(false);

		m_howitzerAreaEffect.transform.position = m_AOEArea.position;
		m_howitzerAreaEffect.transform.rotation = m_AOEArea.rotation;
		m_howitzerAreaEffect.Play();

		for (int i = 0; i < m_howitzerEffects.Count; i++)
		{
			// Each queued call carries no index; HowitzerFireOnce takes the next gun from
			// m_howitzerFireIdx, so three guns fire at 0, 0.2 and 0.4 s in list order.
			Singleton<TKActionManager>.Instance.AddAction(HowitzerFireOnce, 0.2f * i);
		}
		Singleton<TKActionManager>.Instance.AddAction(HowitzerDamage, 1.5f);
	}

	private void HowitzerFireOnce()
	{
		// The bound keeps extra queued calls from reading past the gun lists.
		if (m_howitzerFireIdx < m_howitzerEffects.Count)
		{
			m_howitzerEffects[m_howitzerFireIdx].Play();
			m_howitzerFireAni[m_howitzerFireIdx].Play();
			m_howitzerAudios[m_howitzerFireIdx].Play();
			m_howitzerFireIdx++;
		}
	}

	private void HowitzerDamage()
	{
		List<EasyUnitRPG> enemies = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy);
		for (int i = enemies.Count - 1; i >= 0; i--)
		{
			// Converting to the area's local space makes the rectangle test follow the marker's
			// rotation.
			Vector3 pos = m_howitzerArea.transform.InverseTransformPoint(enemies[i].transform.position);
			if (Mathf.Abs(pos.x) < m_hAttackRangeX && Mathf.Abs(pos.z) < m_hAttackRangeZ)
			{
				enemies[i].ProcessMsg((int)E_Msg_EasyUnitRPG.UnderAirAttack, null);
			}
		}
		// Hides the guns and camera rig once damage is dealt; the next strike reactivates them.
		m_howitzerRoot.SetActive(false);
	}
	#endregion

	#region 火箭

	private void PrepareKatyusha()
	{
		m_katyushaRoot = Object.Instantiate(Resources.Load("Props/Katyusha")) as GameObject;
		// Bomb01 and Bomb02 are matched by child index, so Bomb02 needs at least as many children
		// as Bomb01.
		Transform bomb1 = QuickTool.FindChildRecursively(m_katyushaRoot.transform, "Bomb01");
		Transform bomb2 = QuickTool.FindChildRecursively(m_katyushaRoot.transform, "Bomb02");
		m_katyushaNum = bomb1.childCount;
		for (int i = 0; i < bomb1.childCount; i++)
		{
			// Per pair i the effects list gets firetail 1, dust 1, firetail 2, dust 2, and the
			// animation and audio lists get rocket 1 then rocket 2; KatyushaFireOnce indexes by i
			// * 4 and i * 2 on that layout.
			Transform rocket1 = QuickTool.FindChildRecursively(bomb1.GetChild(i), "Bomb_01");
			Transform rocket2 = QuickTool.FindChildRecursively(bomb2.GetChild(i), "Bomb_01");
			m_katyushaFireAni.Add(rocket1.animation);
			m_katyushaAudios.Add(rocket1.audio);
			m_katyushaEffects.Add(QuickTool.FindChildRecursively(rocket1, "ptl_kaqiushaFiretail").GetComponent<ParticleSystem>());
			m_katyushaEffects.Add(QuickTool.FindChildRecursively(bomb1.GetChild(i), "dust").GetComponent<ParticleSystem>());
			m_katyushaFireAni.Add(rocket2.animation);
			m_katyushaAudios.Add(rocket2.audio);
			m_katyushaEffects.Add(QuickTool.FindChildRecursively(rocket2, "ptl_kaqiushaFiretail").GetComponent<ParticleSystem>());
			m_katyushaEffects.Add(QuickTool.FindChildRecursively(bomb2.GetChild(i), "dust").GetComponent<ParticleSystem>());
		}

		m_katyushaCameraAni = QuickTool.FindChildRecursively(m_katyushaRoot.transform, "Camera").animation;
		m_katyushaCameraAni.gameObject.SetActive(false);

		m_katyushaArea = Object.Instantiate(Resources.Load("Effects/AreaKatyushaAttack")) as GameObject;
		m_kAttackRangeX = m_katyushaArea.GetComponentInChildren<Projector>().orthoGraphicSize;
		m_kAttackRangeZ = m_kAttackRangeX * m_katyushaArea.GetComponentInChildren<Projector>().aspectRatio;
		m_katyushaArea.SetActive(false);

		m_katyushaAreaEffect = (Object.Instantiate(Resources.Load("Effects/KatyushaExplosionEffect")) as GameObject).GetComponent<ParticleSystem>();

		m_katyushaRoot.SetActive(false);
	}

	public void KatyushaAttackReady()
	{
		// A barrage under way keeps the launchers and the aimed area until its damage passes have run.
		if (Time.time - m_lastAOETime < m_AOEInterval || Time.time < m_katyushaEndTime)
		{
			return;
		}

		m_AOEArea = m_katyushaArea.transform;
		m_AOEAction = KatyushaAttack;
		EnterAOEView();
	}

	public void KatyushaAttack()
	{
		m_katyushaArea.SetActive(false);
		// Detaching keeps the area at its aimed world position if its former parent moves during
		// the seconds before damage.
		m_katyushaArea.transform.parent = null;

		m_katyushaRoot.SetActive(true);
		m_katyushaCameraAni.gameObject.SetActive(true);
		m_katyushaCameraAni.Play();

		m_lastAOETime = Time.time;
		// The second damage pass runs 4 s after KatyushaAttackNow, which itself runs 0.3 s from
		// now, so the barrage ends 4.3 s after this call.
		m_katyushaEndTime = Time.time + 0.3f + 4f;
		m_katyushaFireIdx = 0;
		Singleton<TKActionManager>.Instance.AddAction(KatyushaAttackNow, 0.3f);
	}

	private void KatyushaAttackNow()
	{
		m_AOEArea.gameObject.SetActive(false);

		m_katyushaAreaEffect.transform.position = m_AOEArea.position;
		m_katyushaAreaEffect.transform.rotation = m_AOEArea.rotation;
		m_katyushaAreaEffect.Play();

		for (int i = 0; i < m_katyushaNum; i++)
		{
			// Pairs fire 0.3 s apart; with 4 pairs the last fires at 0.9 s.
			Singleton<TKActionManager>.Instance.AddAction(KatyushaFireOnce, 0.3f * i);
		}
		Singleton<TKActionManager>.Instance.AddAction(KatyushaDamage, 3.2f);
		// Two damage passes at 3.2 s and 4 s; an enemy still in the rectangle is hit by both.
		Singleton<TKActionManager>.Instance.AddAction(KatyushaDamage, 4f);
	}

	private void KatyushaFireOnce()
	{
		if (m_katyushaFireIdx < m_katyushaNum)
		{
			// Four effects and two animations and sounds per pair, matching the order
			// PrepareKatyusha appended them in.
			m_katyushaEffects[m_katyushaFireIdx * 4 + 0].Play();
			m_katyushaEffects[m_katyushaFireIdx * 4 + 1].Play();
			m_katyushaEffects[m_katyushaFireIdx * 4 + 2].Play();
			m_katyushaEffects[m_katyushaFireIdx * 4 + 3].Play();
			m_katyushaFireAni[m_katyushaFireIdx * 2 + 0].Play();
			m_katyushaFireAni[m_katyushaFireIdx * 2 + 1].Play();
			m_katyushaAudios[m_katyushaFireIdx * 2 + 0].Play();
			m_katyushaAudios[m_katyushaFireIdx * 2 + 1].Play();
			m_katyushaFireIdx++;
		}
	}

	private void KatyushaDamage()
	{
		List<EasyUnitRPG> enemies = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy);
		for (int i = enemies.Count - 1; i >= 0; i--)
		{
			Vector3 pos = m_katyushaArea.transform.InverseTransformPoint(enemies[i].transform.position);
			if (Mathf.Abs(pos.x) < m_kAttackRangeX && Mathf.Abs(pos.z) < m_kAttackRangeZ)
			{
				enemies[i].ProcessMsg((int)E_Msg_EasyUnitRPG.UnderAirAttack, null);
			}
		}
		// Runs after each damage pass, so the launchers are hidden from the first pass at 3.2 s
		// onward.
		m_katyushaRoot.SetActive(false);
	}
	#endregion
}
