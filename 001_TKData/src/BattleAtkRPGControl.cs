/*
 * Drives the in-battle tank HUD. Awake finds every widget by name, clones the pools of crosshair
 * segments, minimap tags and unit info panels, and registers message handlers that bind HUD slots,
 * flash hit results and refresh HP and capture bars. Init must run after Awake: it starts the
 * timer that updates target distance and the minimap, picks the aiming type and sets which widgets
 * each game mode shows. Each frame, Update re-reads the player unit, fires while the fire button
 * is held, and redraws the timer, reload ring, HP trail, under-fire indicator, cooldowns and the
 * floating unit panels. Counts, camera-mode layout and full HP text are written in the RefreshUI
 * override, which several handlers and buttons feed by calling SetDirty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TKData;
using System.Linq;
using TKNetwork;

/// <summary>
/// Awake, Init, Update and RefreshUI each call their base version as their last step.
/// </summary>
public class BattleAtkRPGControl : GameUIControlBase
{
	/// <summary>
	/// Number of reload-ring segments. Awake rotates clone i by -10 × i degrees, so 36 segments
	/// cover the full 360° circle.
	/// </summary>
	const int CrossHairOneLineCount = 36;
	UILabel m_labelPlayerNum;
	UILabel m_labelEnemyNum;
	UILabel m_labelRank;
	public UILabel enemyResidue;
	public UILabel killenemy;
	private GameObject m_process;
	private UILabel m_labelProcress;
	private GameObject m_pvpResult;
	private UILabel m_playerKill;
	private UILabel m_enemyKill;
	GameObject m_watch;
	UILabel m_labelTimerMinute;
	UILabel m_labelTimerSecond;
	UISlider m_sliderPlayerOccupy;
	UILabel m_labelPlayerOccupyPoint;
	UISlider m_sliderEnemyOccupy;
	UILabel m_labelEnemyOccupyPoint;
	
	UISprite m_spritePlayerFireResult;
	UITweener m_tweenPlayerFireResult;
	
	UITexture m_textureMiniMap;
	GameObject m_pause;
	Transform m_playerTagRoot;
	Transform m_OccupyMarkPlayer;
	Transform m_OccupyMarkEnemy;
	/// <summary>
	/// Minimap tag pools filled by Awake: 8 partner tags, 16 enemy tags and 16 boss tags, all
	/// parented under the minimap container and hidden until UpdateMiniMap places them.
	/// </summary>
	List<UISprite> m_spritePartnerTag = new List<UISprite>();
	List<UISprite> m_spriteEnemyTag = new List<UISprite>();
	List<UISprite> m_spriteBossTag = new List<UISprite>();
	
	UISprite m_spriteFire;
	UISprite m_spriteFireAP;
	UISprite m_spriteBomb;
	UISprite m_spriteCannon;
	UISprite m_spriteKatyusha;
	GameObject m_SightSwitch;
	
	/// <summary>
	/// One-shot callback set by BattleTutorial_9. OnButtonScopeSwitchClick invokes it once and then
	/// clears it.
	/// </summary>
	Action m_scopeSwitchCallback = null;
	/// <summary>
	/// Awake adds only one label here, the AP ammo count written in RefreshUI.
	/// </summary>
	List<UILabel> m_labelSPRemainList;
	
	GameObject m_leftRoot;
	UIAimmingType m_aimmingType;
	GameObject m_ControlMode;
	UIWidget m_containerTargetIdentifier;

	GameObject m_normalMeasure;
	GameObject m_containerSight;
	GameObject m_containerOnFireShow;	
	
	/// <summary>
	/// Holds the two under-attack overlays. PlayerUnderAttack picks one of them at random each
	/// time.
	/// </summary>
	List<UITweener> m_tweenPlayerUnderAttackList;
	
	//瞄准镜
	UIWidget m_crossHairCircleRoot;
	GameObject m_crossHairOneLine;
	List<UITexture> m_crossHairOneLineList;
	/// <summary>
	/// Converts world units to minimap local units and works with m_mapOffset in
	/// CalPositionOnMiniMap. Init raises it to 1 in BattleTutorial mode.
	/// </summary>
	float m_mapScaleFactor = 0.2f;
	int m_mapOffset = 100;
	
	/// <summary>
	/// Empty scene object that the crosshair ring is anchored to. UpdateCrosshair eases it toward
	/// the gun focus point, so moving it moves the ring.
	/// </summary>
	GameObject m_crosshairDummy;
	
	UILabel m_labelTargetDistance;
	/// <summary>
	/// Written each frame in Update and read by the timer-driven UpdateTargetIdentifier. While
	/// there is no target it keeps its last value.
	/// </summary>
	float m_targetDistance;
	
	UISlider m_sliderHP;
	/// <summary>
	/// Trailing HP fill behind the slider. UpdateHp sets it to the old HP fraction, and
	/// UpdateHPDelta shrinks it down toward the slider value.
	/// </summary>
	UISprite m_HpDelta;
	UILabel m_labelHpRemain;
	UILabel m_labelHpMax;
	UILabel m_labelDamagePlayer;
	
	EasyUnitRPG m_playerUnit;
	public Transform m_playerTrackBrokenRoot;
	/// <summary>
	/// Created in Awake with 0.1f and a callback that runs UpdateTargetIdentifier and
	/// UpdateMiniMap. Init starts it and Deinit stops it.
	/// </summary>
	TKTimer m_updateTimer;
	
	/// <summary>
	/// Pool of 16 floating info panels. A slot counts as free until BindHUD assigns it a unit. The
	/// slot index is stored on the unit as m_HUDIdx, so SetUnitHUD and the UpdateHp and UnBindHUD
	/// messages can address it.
	/// </summary>
	List<ContainerUnitInfo> m_unitHUDs = new List<ContainerUnitInfo>();
	
	protected override void Awake()
	{
		m_updateTimer = new TKTimer(true, 0.1f, () => {
				UpdateTargetIdentifier();
				UpdateMiniMap();
			});
		
		m_labelHpMax = QuickTool.FindChildRecursively(transform, "Label_HPMax").GetComponent<UILabel>();
		m_labelHpRemain = QuickTool.FindChildRecursively(transform, "Label_HPRemain").GetComponent<UILabel>();
		m_spritePlayerFireResult = QuickTool.FindChildRecursively(transform, "Sprite_PlayerFireResult").GetComponent<UISprite>();
		m_tweenPlayerFireResult = m_spritePlayerFireResult.GetComponent<UITweener>();
		// Stays hidden until FireResultTween first shows it.
		m_tweenPlayerFireResult.gameObject.SetActive(false);
		m_containerOnFireShow = QuickTool.FindChildRecursively(transform, "Container_OnFireShow").gameObject;
		m_tweenPlayerUnderAttackList = new List<UITweener>();
		// Looks up Texture_PlayerUnderAttack_01 and _02. The "00" format pads the index to two
		// digits.
		for(int i = 0; i < 2; i++)
		{
			UITweener underAttackTween = QuickTool.FindChildRecursively(transform, "Texture_PlayerUnderAttack_" + (i + 1).ToString("00")).GetComponent<UITweener>();
			m_tweenPlayerUnderAttackList.Add(underAttackTween);
			underAttackTween.gameObject.SetActive(false);
		}
		
		m_labelPlayerNum = QuickTool.FindChildRecursively(transform, "Label_PlayerNum").GetComponent<UILabel>();
		m_labelEnemyNum = QuickTool.FindChildRecursively(transform, "Label_EnemyNum").GetComponent<UILabel>();
		m_labelRank = QuickTool.FindChildRecursively(transform, "Label_Rank").GetComponent<UILabel>();
		m_process = QuickTool.FindChildRecursively(transform, "Container_Process").gameObject;
		m_labelProcress = QuickTool.FindChildRecursively(m_process.transform, "Label_Process").GetComponent<UILabel>();
		m_pvpResult = QuickTool.FindChildRecursively(transform, "Container_PVPKill").gameObject;
		m_playerKill = QuickTool.FindChildRecursively(m_pvpResult.transform, "Label_PlayerKillNum").GetComponent<UILabel>();
		m_enemyKill = QuickTool.FindChildRecursively(m_pvpResult.transform, "Label_EnemyKillNum").GetComponent<UILabel>();
		m_sliderPlayerOccupy = QuickTool.FindChildRecursively(transform, "Slider_Own").GetComponent<UISlider>();
		m_sliderPlayerOccupy.gameObject.SetActive(false);
		m_labelPlayerOccupyPoint = QuickTool.FindChildRecursively(m_sliderPlayerOccupy.transform, "Label_Rate").GetComponent<UILabel>();
		m_sliderEnemyOccupy = QuickTool.FindChildRecursively(transform, "Slider_Enemy").GetComponent<UISlider>();
		m_sliderEnemyOccupy.gameObject.SetActive(false);
		m_labelEnemyOccupyPoint = QuickTool.FindChildRecursively(m_sliderEnemyOccupy.transform, "Label_Rate").GetComponent<UILabel>();
		m_textureMiniMap = QuickTool.FindChildRecursively(transform, "Texture_MiniMap").GetComponent<UITexture>();
		// The path comes from the level name: level X loads UI/MiniMap/X_MiniMap. If no such
		// resource exists, Resources.Load returns null and the texture stays empty.
		m_textureMiniMap.mainTexture = Resources.Load("UI/MiniMap/" + GameDataCenter.Instance.LevelToLoad + "_MiniMap") as Texture;
		m_pause = QuickTool.FindChildRecursively(transform, "Button_PauseGame").gameObject;
		m_crossHairCircleRoot = QuickTool.FindChildRecursively(transform, "Container_CrosshairCircle").GetComponent<UIWidget>();
		m_crossHairOneLine = QuickTool.FindChildRecursively(transform, "OneLineRoot").gameObject;
		m_crossHairOneLineList = new List<UITexture>();
		// Each clone sits at the ring centre, rotated by -10° per index (0, -10, … -350).
		// UpdateCrosshair later pushes each child texture out along its local up axis by the ring
		// radius, which spreads the segments around the circle.
		for(int i = 0; i < CrossHairOneLineCount; i++)
		{
			GameObject trail = Instantiate(m_crossHairOneLine) as GameObject;
			trail.transform.parent = m_crossHairCircleRoot.transform;
			trail.transform.localScale = Vector3.one;
			trail.transform.localPosition = Vector3.zero;
			trail.transform.localEulerAngles = new Vector3(0f, 0f, -10 * i);
			trail.SetActive(true);
			m_crossHairOneLineList.Add(trail.GetComponentInChildren<UITexture>());
		}
		// The template is hidden after cloning, so only the 36 copies draw.
		m_crossHairOneLine.SetActive(false);
		
		m_crosshairDummy = new GameObject("CrosshairDummy");
		// The ring is anchored to a fresh, empty object, so UpdateCrosshair can reposition the
		// ring just by moving that object.
		m_crossHairCircleRoot.SetAnchor(m_crosshairDummy, 0, 0, 0, 0);
		
		m_containerTargetIdentifier = QuickTool.FindChildRecursively(transform, "Container_TargetIdentifier").GetComponent<UIWidget>();
		m_containerTargetIdentifier.gameObject.SetActive(false);
		
		// Unlike the recursive lookups, Transform.FindChild searches only by name or path from
		// this transform's direct children.
		m_playerTrackBrokenRoot = transform.FindChild("SpriteTrackBroken");
		m_playerTrackBrokenRoot.gameObject.SetActive(false);
		
		m_spriteFire = QuickTool.FindChildRecursively(transform, "Button_Fire").GetComponent<UISprite>();
		m_spriteFireAP = QuickTool.FindChildRecursively(transform, "Button_FireAP").GetComponent<UISprite>();
		m_spriteBomb = QuickTool.FindChildRecursively(transform, "Button_Bomb").GetComponent<UISprite>();
		m_spriteCannon = QuickTool.FindChildRecursively(transform, "Button_Cannon").GetComponent<UISprite>();
		m_spriteKatyusha = QuickTool.FindChildRecursively(transform, "Button_Katyusha").GetComponent<UISprite>();
		m_SightSwitch = QuickTool.FindChildRecursively(transform, "Button_SightSwitch").gameObject;
		m_labelSPRemainList = new List<UILabel>();
		m_labelSPRemainList.Add(QuickTool.FindChildRecursively(transform, "Label_APRemain").GetComponent<UILabel>());
		m_watch = QuickTool.FindChildRecursively(transform, "Container_StopWatch").gameObject;
		m_watch.SetActive(false);
		m_labelTimerMinute = QuickTool.FindChildRecursively(transform, "Label_WatchMinute").GetComponent<UILabel>();
		m_labelTimerSecond = QuickTool.FindChildRecursively(transform, "Label_WatchSecond").GetComponent<UILabel>();
		m_labelDamagePlayer = QuickTool.FindChildRecursively(transform, "Label_DamagePlayer").GetComponent<UILabel>();
		m_labelDamagePlayer.gameObject.SetActive(false);
		m_leftRoot = QuickTool.FindChildRecursively(transform, "Left").gameObject;
		m_ControlMode = QuickTool.FindChildRecursively(m_leftRoot.transform, "Button_ControlMode").gameObject;
		
		m_sliderHP = QuickTool.FindChildRecursively(transform, "Slider_HPFramePlayer").GetComponent<UISlider>();
		m_HpDelta = QuickTool.FindChildRecursively(m_sliderHP.transform, "Sprite_HPInnerPlayer2").GetComponent<UISprite>();
		m_normalMeasure = QuickTool.FindChildRecursively(transform, "Texture_NormalMeasure").gameObject;
		m_containerSight = QuickTool.FindChildRecursively(transform, "Container_Sight").gameObject;

		m_labelTargetDistance = QuickTool.FindChildRecursively(transform, "Label_TargetDistance").GetComponent<UILabel>();
		m_labelTargetDistance.gameObject.SetActive(false);
		
		Transform containerMiniMap = QuickTool.FindChildRecursively(transform, "Container_MiniMap");
		m_playerTagRoot = QuickTool.FindChildRecursively(containerMiniMap, "PlayerTagRoot");
		m_playerTagRoot.gameObject.SetActive(false);
		
		GameObject partnerTagTemplate = QuickTool.FindChildRecursively(containerMiniMap, "Sprite_PartnerTag").gameObject;
		partnerTagTemplate.SetActive(false);
		// Eight partner tags are made. UpdateMiniMap uses tag i for partner-list entry i.
		for(int i = 0; i < 8; i++)
		{
			GameObject uiTagPartner = Instantiate(partnerTagTemplate) as GameObject;
			QuickTool.AttachParent(uiTagPartner.transform, containerMiniMap);
			m_spritePartnerTag.Add(uiTagPartner.GetComponent<UISprite>());
			uiTagPartner.SetActive(false);
		}
		
		GameObject enemyTagTemplate = QuickTool.FindChildRecursively(containerMiniMap, "Sprite_EnemyTag").gameObject;
		enemyTagTemplate.SetActive(false);
		for(int i = 0; i < 16; i++)
		{
			GameObject uiTagEnemy = Instantiate(enemyTagTemplate) as GameObject;
			QuickTool.AttachParent(uiTagEnemy.transform, containerMiniMap);
			m_spriteEnemyTag.Add(uiTagEnemy.GetComponent<UISprite>());
			uiTagEnemy.SetActive(false);
		}
		
		GameObject bossTagTemplate = QuickTool.FindChildRecursively(containerMiniMap, "Sprite_BossTag").gameObject;
		bossTagTemplate.SetActive(false);
		for(int i = 0; i < 16; i++)
		{
			GameObject uiTagBoss = Instantiate(bossTagTemplate) as GameObject;
			QuickTool.AttachParent(uiTagBoss.transform, containerMiniMap);
			m_spriteBossTag.Add(uiTagBoss.GetComponent<UISprite>());
			uiTagBoss.SetActive(false);
		}
		
		m_OccupyMarkPlayer = QuickTool.FindChildRecursively(containerMiniMap, "Sprite_OccupyMarkPlayer");
		m_OccupyMarkPlayer.gameObject.SetActive(false);
		m_OccupyMarkEnemy = QuickTool.FindChildRecursively(containerMiniMap, "Sprite_OccupyMarkEnemy");
		m_OccupyMarkEnemy.gameObject.SetActive(false);
		
		// The clones are named Container_UnitInfo_1 to _16 and parented to this HUD. The template
		// itself is hidden after the loop, so only the pooled copies can show.
		GameObject hudTemplate = QuickTool.FindChildRecursively(transform, "Container_UnitInfo").gameObject;
		for(int i = 0; i < 16; i++)
		{
			GameObject unitHUD = Instantiate(hudTemplate) as GameObject;
			unitHUD.name = hudTemplate.name + "_" + (i + 1);
			QuickTool.AttachParent(unitHUD.transform, transform);
			m_unitHUDs.Add(unitHUD.GetComponent<ContainerUnitInfo>());
			unitHUD.SetActive(false);
		}
		hudTemplate.SetActive(false);
		
		// Maps BattleSceneMsg ids to the handlers below. Each handler receives the message
		// arguments as an object array.
		m_msgHandler = new MsgHandler();
		
		// UpdateTankInfo only marks the UI dirty, through the SetDirty(object[]) adapter.
		m_msgHandler.RegisterAction((int)BattleSceneMsg.UpdateTankInfo, SetDirty);
		// tank info
		m_msgHandler.RegisterAction((int)BattleSceneMsg.BindHUD, BindHUD);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.UnBindHUD, UnBindHUD);
		
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerUnderAttack, PlayerUnderAttack);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerDestroyEnemy, PlayerDestroyEnemy);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerFireHitEnemy, PlayerFireHitEnemy);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerFireHitCritical, PlayerFireHitCritical);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerFireRicochet, PlayerFireRicochet);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.PlayerFireEnemyTrackBroken, PlayerFireEnemyTrackBroken);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.UpdateHp, UpdateHp);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.RefreshOccupyPVP, RefreshOccupyPVP);
		
		m_msgHandler.RegisterAction((int)BattleSceneMsg.ShowWatch, ShowWatch);
		
		// Tutorial steps toggle individual buttons. Steps 6 and 9 also pass in a callback that
		// runs once.
		m_msgHandler.RegisterAction((int)BattleSceneMsg.BattleTutorial_1, BattleTutorial_1);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.BattleTutorial_6, BattleTutorial_6);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.BattleTutorial_9, BattleTutorial_9);
		m_msgHandler.RegisterAction((int)BattleSceneMsg.BattleTutorial_10, BattleTutorial_10);
		
		// Runs after m_msgHandler has been created and filled.
		base.Awake();
	}
	
	public override void Init()
	{
		m_updateTimer.Start();
		
		// The aiming type follows the camera manager's current AccurateAimming flag: true maps to
		// MT and false to AT. SetAimmingType then writes the flag back.
		if(MonoSingleton<GameCameraManager>.Instance.AccurateAimming)
		{
			SetAimmingType(UIAimmingType.MT);
		}
		else
		{
			SetAimmingType(UIAimmingType.AT);
		}
		
		// In PVE on mobile, pause shows only when currentchapterid > 0. In PVE off mobile it
		// always shows. In PVP and the tutorial it shows only off mobile. Any other mode leaves
		// the button unchanged.
		if(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVE)
		{
			if(Application.isMobilePlatform)
				m_pause.SetActive(GameDataCenter.Instance.CurrentSection.currentchapterid > 0);
			else
				m_pause.SetActive(true);
		}
		else if(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVP)
		{
			m_pause.SetActive(!Application.isMobilePlatform);
		}
		else if(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
		{
			m_pause.SetActive(!Application.isMobilePlatform);
		}
		
		// Update re-reads this value every frame as well.
		m_playerUnit = PlayerControlManagerRPG.Instance.m_player;
		for(int i = 0; i < m_unitHUDs.Count; i++)
		{
			m_unitHUDs[i].gameObject.SetActive(false);
		}
		
		// PVP shows the kill/death container. Every other mode shows round progress instead.
		m_process.SetActive(GameDataCenter.Instance.UIInternalCache.GameMode != GameMode.PVP);
		m_pvpResult.SetActive(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVP);
		
		if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
		{
			// In the tutorial, world coordinates map 1:1 before the offset of 100. For example, x
			// = 150 becomes 50 instead of the -70 it gives at 0.2.
			m_mapScaleFactor = 1f;
		}
		
		base.Init();
	}
	
	public override void Deinit()
	{
		m_updateTimer.Stop();
	}
	
	protected override void Update()
	{
		// Re-read every frame, so the HUD follows whatever unit PlayerControlManagerRPG currently
		// reports.
		m_playerUnit = PlayerControlManagerRPG.Instance.m_player;
		
		UpdateInput();
		
		if(m_playerUnit.m_targetUnit != null)
		{
			// Updated only while a target exists. UpdateTargetIdentifier hides the distance label
			// when there is none.
			m_targetDistance = Vector3.Distance(m_playerUnit.transform.position, m_playerUnit.m_targetUnit.transform.position);
		}
		
		RefreshAtkNum();
		RefreshTimer();
		UpdateCrosshair();
		UpdateHPDelta();
		
		// The under-fire indicator stays visible for 3 s after the last hit. It is rotated to the
		// hit direction and fades linearly: 1.5 s after a hit its alpha is 1 − 1.5 × 0.333 ≈ 0.5.
		float deltaTime = Time.time - PlayerControlManagerRPG.Instance.LastUnderFireTime();
		if(deltaTime < 3)
		{
			m_containerOnFireShow.SetActive(true);
			m_containerOnFireShow.transform.localEulerAngles = new Vector3(0f, 0f, PlayerControlManagerRPG.Instance.LastUnderFireDir());
			m_containerOnFireShow.GetComponentInChildren<UITexture>().alpha = 1 - deltaTime * 0.333f;
		}
		else
		{
			m_containerOnFireShow.SetActive(false);
		}
		
		UpdateCoolDown();
		UpdateTanksInfo();
		base.Update();
	}
	
	void UpdateInput()
	{
		// Holding the fire button calls Fire every frame. The press and release handlers set and
		// clear m_pressFireNormal.
		if(m_pressFireNormal)
		{
			PlayerControlManagerRPG.Instance.Fire();
		}
	}
	
	public void RefreshTimer()
	{
		// Remaining round time is truncated to whole seconds. For example, 125.7 s left gives 125,
		// shown as minute 2 and second "05".
		int timeRemain = (int)(MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.CurrentGameRound.TimerInterval - MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.CurrentGameRound.TimerStep);
		m_labelTimerMinute.text =  (timeRemain / 60).ToString();
		m_labelTimerSecond.text =  (timeRemain % 60).ToString("00");
	}
	
	void UpdateTanksInfo()
	{
		// A panel is hidden if its slot is free, if it is bound to the player's own unit, or if
		// its unit is inactive or not in front of the player. Otherwise it is scaled, anchored
		// over the unit's turret and refreshed.
		foreach(ContainerUnitInfo hud in m_unitHUDs)
		{
			if(hud.IsFree || hud.m_unit == m_playerUnit)
			{
				hud.gameObject.SetActive(false);
				continue;
			}
			
			EasyUnitRPG unit = hud.m_unit;			
			if(unit.gameObject.activeSelf && m_playerUnit.IfTargetInFront(unit))
			{
				float distance = Vector3.Distance(m_playerUnit.transform.position, unit.transform.position);
				// In zoom-in the distance drops by 200, so panels are sized and placed as if the
				// unit were 200 units nearer. A negative result clamps the offset distance to 0,
				// and the scale caps at 1.
				if (PlayerControlManagerRPG.Instance.m_player.m_cameraMode == PlayerCameraMode.ZoomIn)
					distance -= 200;
					
				// Distance 60 gives scale 0.2 + 150 × 0.004 = 0.8 and offset 350 − 180 = 170.
				// Distance 300 gives scale 0.2 and, with distanceInt clamped to 100, offset 50.
				int distanceInt = MathHelper.InRange((int)distance, 0, 100);
				float scale = (distance > 210)? 0.2f : 0.2f + (210 - distance) * 0.004f;
				scale = Mathf.Min(scale, 1f);
				hud.transform.localScale = new Vector3(scale, scale, 1f);
				int offset = 350 - distanceInt * 3;
				// The offset shrinks from 350 to 50 as distance grows and is passed to SetAnchor
				// with the turret as target.
				hud.Self.SetAnchor(unit.m_turret, 0, offset, 0, 0);
				hud.UpdateInfo();
				hud.gameObject.SetActive(true);
			}
			else
			{
				hud.gameObject.SetActive(false);
			}
		}
	}
	
	public void ClearUnitHUD()
	{
		// Clears each of the 16 slots, whether bound or not.
		for(int i = 0; i < m_unitHUDs.Count; i++)
		{
			m_unitHUDs[i].Clear();
		}
	}
	
	void RefreshAtkNum()
	{
		var records = BattleInfoManager.Instance.Records;
		// Shows 0 until an AtkComb record exists.
		if (records.ContainsKey(FightRecordType.AtkComb))
		{
			m_labelRank.text = records[FightRecordType.AtkComb].ToString();
		}
		else
		{
			m_labelRank.text = "0";
		}
	}
	
	void UpdateTargetIdentifier()
	{
		if(m_playerUnit != null && m_playerUnit.m_targetUnit != null)
		{
			// The shown distance is the centre-to-centre distance minus 8, floored at 0, with one
			// decimal. For example, 52.34 becomes "44.3 m" and 5 becomes "0.0 m".
			m_labelTargetDistance.text = Mathf.Max(0f, m_targetDistance - 8).ToString("0.0") + " m";
			m_labelTargetDistance.gameObject.SetActive(true);
		}
		else
		{
			m_labelTargetDistance.gameObject.SetActive(false);
		}
	}
	
	void UpdateCrosshair()
	{
		// The whole ring hides while the player component is disabled.
		if(!PlayerControlManagerRPG.Instance.m_player.enabled)
		{
			m_crossHairCircleRoot.gameObject.SetActive(false);
			return;
		}
		
		m_crossHairCircleRoot.gameObject.SetActive(true);
		
		// Reload progress sets how many of the 36 segments light up. Progress 0.5 lights 18 in
		// red, only a full reload (36) turns them green, and the unlit rest are black.
		float reloadProgress = PlayerControlManagerRPG.Instance.NormalizedFireTime();
		reloadProgress = Mathf.Min(reloadProgress, 1.0f);
		int lightCount = (int)(CrossHairOneLineCount * reloadProgress);
		Color ringColor = lightCount == CrossHairOneLineCount ? Color.green : Color.red;
		
		// Aim spread is at least 0.4° when zoomed in and 1.6° otherwise. The radius divides the
		// spread's tangent by the tangent of half the camera's vertical field of view and scales
		// by 360. For 1.6° with a 60° field of view: tan 1.6° ≈ 0.0279 and tan 30° ≈ 0.577, giving
		// about 17.4.
		float curAngleBias = Mathf.Max(PlayerControlManagerRPG.Instance.m_player.m_cameraMode == PlayerCameraMode.ZoomIn ? 0.4f : 1.6f, PlayerControlManagerRPG.Instance.m_player.m_curAimAngleBias);
		float ringRadius = Mathf.Tan(curAngleBias * Mathf.Deg2Rad) / Mathf.Tan(MonoSingleton<GameCameraManager>.Instance.m_playerCam.fieldOfView * 0.5f * Mathf.Deg2Rad)  * 360f;
		
		// Segment size follows the radius, clamped to 5..10 high and 2..5 wide. With ringRadius ≈
		// 17.4, 17/15 = 1 clamps to 5 and 17/30 = 0 clamps to 2.
		int height = MathHelper.InRange((int)ringRadius / 15, 5, 10);
		int width = MathHelper.InRange((int)ringRadius / 30, 2, 5);
		
		// Both loops write the same radius and size. Only the colour differs between lit and unlit
		// segments.
		for(int i = 0; i < lightCount; i++)
		{
			m_crossHairOneLineList[i].color = ringColor;
			m_crossHairOneLineList[i].transform.localPosition = new Vector3(0f, ringRadius, 0f);
			m_crossHairOneLineList[i].height = height;
			m_crossHairOneLineList[i].width = width;
		}
		
		for(int i = lightCount; i < m_crossHairOneLineList.Count; i++)
		{
			m_crossHairOneLineList[i].color = Color.black;
			m_crossHairOneLineList[i].transform.localPosition = new Vector3(0f, ringRadius, 0f);
			m_crossHairOneLineList[i].height = height;
			m_crossHairOneLineList[i].width = width;
		}
		
		// Each frame covers 30% of the remaining gap to the gun focus point, smoothing the ring's
		// motion. The ring is then re-anchored to the moved object.
		m_crosshairDummy.transform.position = Vector3.Lerp(m_crosshairDummy.transform.position, m_playerUnit.GunFocusDummy.transform.position, 0.3f);
		m_crossHairCircleRoot.SetAnchor(m_crosshairDummy, 0, 0, 0, 0);
	}
	
	public void OnBtnTouchZonePress()
	{
		// Camera rotation input is enabled only while the touch zone is held.
		InputManagerRPG.Instance.EnableRot = true;
	}
	
	public void OnBtnTouchZoneRelease()
	{
		InputManagerRPG.Instance.EnableRot = false;
	}
	
	public void OnButtonBombPress()
	{
		// Pressing only readies the air attack. Its release handler does nothing.
		SkillManager.Instance.AirAttackReady();
	}
	
	public void OnButtonBombRelease()
	{
	}
	
	public void OnButtonCannonPress()
	{
		// Pressing readies the howitzer attack. Its release handler does nothing.
		SkillManager.Instance.HowitzerAttackReady();
	}
	
	public void OnButtonCannonRelease()
	{
	}
	
	public void OnButtonKatyushaPress()
	{
		// Katyusha readies on press and fires on release.
		SkillManager.Instance.KatyushaAttackReady();
	}
	
	public void OnButtonKatyushaRelease()
	{
		SkillManager.Instance.KatyushaAttack();
	}
	
	public void OnButtonExitClick()
	{
        // Sets the next section to the last battle section and clears the socket-closed callback
        // before calling LeaveBattle.
        GameDataCenter.Instance.CurrentSection.NextBattleSectionId = GameDataCenter.Instance.CurrentSection.LastBattleSectionId;
        TKNetworkManager.Instance.TCP.OnSocketClosedCallback = null;
        MonoSingleton<GameFlowManager>.Instance.LeaveBattle();
	}
	
	public void OnButtonPauseGameClick()
	{
		// Pauses by setting timeScale to 0. Update still runs, but Time.deltaTime is 0, so the HP
		// trail stops draining. OnButtonContinueClick restores 1.
		Time.timeScale = 0f;
	}
	
	public void OnButtonContinueClick()
	{
		Time.timeScale = 1f;
	}
	
	public void OnButtonScopeSwitchClick()
	{
		// Switches aiming and marks the UI dirty, then runs the tutorial callback once if one is
		// pending.
		PlayerControlManagerRPG.Instance.SwitchAiming();
		SetDirty();
		if (m_scopeSwitchCallback != null)
		{
			m_scopeSwitchCallback();
			m_scopeSwitchCallback = null;
		}
	}
	
	/// <summary>
	/// Set while the fire button is held and read by UpdateInput each frame.
	/// </summary>
	bool m_pressFireNormal;
	/// <summary>
	/// One-shot callback from BattleTutorial_6, run and cleared on the next fire press.
	/// </summary>
	Action m_pressFireBtnCallback = null;
	
	public void OnButtonFireNormalPress()
	{
		m_pressFireNormal = true;
		if (m_pressFireBtnCallback != null)
		{
			m_pressFireBtnCallback();
			m_pressFireBtnCallback = null;
		}
	}
	
	public void OnButtonFireNormalRelease()
	{
		m_pressFireNormal = false;
	}
	
	public void OnButtonFireExplosionClick()
	{
		PlayerControlManagerRPG.Instance.UseSpecialSkill(BattleSpecialSkill.FireExplosion);
	}
	
	public void OnButtonFireAPClick()
	{
		PlayerControlManagerRPG.Instance.UseSpecialSkill(BattleSpecialSkill.FireAP);
	}
	
	public void OnButtonFireBurningClick()
	{
		PlayerControlManagerRPG.Instance.UseSpecialSkill(BattleSpecialSkill.FireBurning);
	}
	
	public void OnButtonMedicalKitClick()
	{
		PlayerControlManagerRPG.Instance.UseSpecialSkill(BattleSpecialSkill.MedicalKit);
	}
	
	public void OnButtonManuallyAimClick()
	{
		// Toggles between AT and MT. Any other value is left unchanged.
		if(m_aimmingType == UIAimmingType.AT)
		{
			SetAimmingType(UIAimmingType.MT);
		}
		else if(m_aimmingType == UIAimmingType.MT)
		{
			SetAimmingType(UIAimmingType.AT);
		}
	}
	
	public void OnButtonControlModeClick(bool toggle)
	{
		// A true toggle selects TC and false selects TCA.
		PlayerControlManagerRPG.Instance.SetDriveType(toggle ? DriveType.TC : DriveType.TCA);
	}
	
	public void SetAimmingType(UIAimmingType aType)
	{
		m_aimmingType = aType;
		// MT means accurate aiming on the camera manager.
		MonoSingleton<GameCameraManager>.Instance.AccurateAimming = m_aimmingType == UIAimmingType.MT;
		
		SetDirty();
	}
	
	void RefreshStaticBattleInfo()
	{
		GameFlowConfig gameFlowCfg = MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow;
		
		// PVP shows kill and death counts. Other modes show 1-based round progress, e.g. m_curRnd
		// 0 of 3 rounds shows "1 / 3".
		if(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVP)
		{
			m_playerKill.text = BattleInfoManager.Instance.Records[FightRecordType.Kill].ToString();
			m_enemyKill.text = BattleInfoManager.Instance.Records[FightRecordType.Death].ToString();
		}
		else
		{
			m_labelProcress.text = (gameFlowCfg.m_curRnd + 1) + " / " + gameFlowCfg.m_gameRoundCfgs.Length;
		}
		
		// Both marks are hidden first, then each active area moves one mark. If several active
		// areas belong to one side, that mark ends at the last of them.
		m_OccupyMarkPlayer.gameObject.SetActive(false);
		m_OccupyMarkEnemy.gameObject.SetActive(false);
		OccupiedArea[] occupiedAreaes = gameFlowCfg.CurrentGameRound.m_occupiedArea;
		if(occupiedAreaes != null)
		{
			for(int i = 0; i < occupiedAreaes.Length; i++)
			{
				if(occupiedAreaes[i].gameObject.activeSelf)
				{
					// An area owned by the player's unit type gets the player mark. Any other
					// owner gets the enemy mark.
					if(occupiedAreaes[i].m_ownType == m_playerUnit.m_unitType)
					{
						m_OccupyMarkPlayer.localPosition = CalPositionOnMiniMap(occupiedAreaes[i].transform);
						m_OccupyMarkPlayer.gameObject.SetActive(true);
					}
					else
					{
						m_OccupyMarkEnemy.localPosition = CalPositionOnMiniMap(occupiedAreaes[i].transform);
						m_OccupyMarkEnemy.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	
	protected override void RefreshUI()
	{
		RefreshStaticBattleInfo();
		
        if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.TimeTrial)
		{
			// Time trial has no enemy count, so it shows the infinity sign.
			m_labelEnemyNum.text = "∞";
		}
		else
		{
			m_labelEnemyNum.text = EntityManagerRPG.Instance.GetEntityListByType(UnitType.Enemy).Count.ToString();
		}
		m_labelPlayerNum.text = EntityManagerRPG.Instance.GetEntityListByType(UnitType.Player).Count.ToString();
		
        PlayerCameraMode cameraMode = PlayerControlManagerRPG.Instance.GetCameraMode();
		// Zooming in hides the left controls and the normal measure and shows the sight container.
		// Other camera modes reverse this.
		if(cameraMode == PlayerCameraMode.ZoomIn)
		{
			m_leftRoot.SetActive(false);
			m_normalMeasure.SetActive(false);
			m_containerSight.SetActive(true);
		}
		else
		{
			m_leftRoot.SetActive(true);
			m_normalMeasure.SetActive(true);
			m_containerSight.SetActive(false);
		}
		
		//refresh hp
		EasyUnitRPG unit = PlayerControlManagerRPG.Instance.m_player;
		m_labelHpRemain.text = unit.CurrentHP.ToString();
		m_labelHpMax.text = m_playerUnit.m_maxHP.ToString();
		m_sliderHP.value = unit.GetNormalizedHP();
		m_labelSPRemainList[0].text = unit.AmmoAPNumRemain.ToString();
	
		// PVP capture bars are driven by the RefreshOccupyPVP message instead.
		if(GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVE || GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
		{
			RefreshOccupyPVE();
		}
		base.RefreshUI();
	}
	
	void RefreshOccupyPVE()
	{
		GameRoundConfig curRoundCfg = MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.CurrentGameRound;
		if(curRoundCfg.m_occupiedArea != null)
		{
			for(int i = 0; i < curRoundCfg.m_occupiedArea.Length; i++)
			{
				OccupiedArea occupiedArea = curRoundCfg.m_occupiedArea[i];
				// On an Enemy-owned area, points fill the player's capture slider. On a
				// Player-owned area they fill the enemy's. A point of 1 or less hides the slider.
				// For example, 42.7 shows slider 0.427 and label "42".
				if(occupiedArea.m_ownType == UnitType.Enemy)
				{
					if(occupiedArea.m_occupiedPoint > 1)
					{
						m_sliderPlayerOccupy.value = occupiedArea.m_occupiedPoint / 100f;
						m_labelPlayerOccupyPoint.text = ((int)occupiedArea.m_occupiedPoint).ToString();
						m_sliderPlayerOccupy.gameObject.SetActive(true);
					}
					else
					{
						m_sliderPlayerOccupy.gameObject.SetActive(false);
					}
				}
				else if(occupiedArea.m_ownType == UnitType.Player)
				{
					if(occupiedArea.m_occupiedPoint > 1)
					{
						m_sliderEnemyOccupy.value = occupiedArea.m_occupiedPoint / 100f;
						m_labelEnemyOccupyPoint.text = ((int)occupiedArea.m_occupiedPoint).ToString();
						m_sliderEnemyOccupy.gameObject.SetActive(true);
					}
					else
					{
						m_sliderEnemyOccupy.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	Vector3 CalPositionOnMiniMap(Transform target)
	{
		// Projects world x and z onto the minimap plane as world × scale − 100 and ignores height.
		// At 0.2, world (600, y, 250) maps to (20, −50, 0).
		return new Vector3(target.position.x * m_mapScaleFactor - m_mapOffset, target.position.z * m_mapScaleFactor - m_mapOffset, 0);
	}
	
	void UpdateMiniMap()
	{
		if(m_playerUnit != null)
		{
			m_playerTagRoot.transform.localPosition = CalPositionOnMiniMap(m_playerUnit.transform);
			// The player tag is rotated by the negated camera yaw.
			m_playerTagRoot.transform.localEulerAngles = new Vector3(0f, 0f, -MonoSingleton<GameCameraManager>.Instance.m_rotateHRoot.eulerAngles.y);
			m_playerTagRoot.gameObject.SetActive(true);
			
			List<EasyUnitRPG> partnerList = null;
			{
				partnerList = MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.GetUnitList(m_playerUnit.m_unitType);
			}	

			for(int i = 0; i < m_spritePartnerTag.Count; i++)
			{
				m_spritePartnerTag[i].gameObject.SetActive(false);
			}

			if(partnerList != null)
			{
				// Reading starts at index 1, so the list's first entry never gets a tag. Entry i
				// uses tag i, and silenced units are skipped.
				for(int i = 1; i < partnerList.Count; i++)
				{
					if(partnerList[i].AIState == UnitRPGAIState.Slience)
						continue;
					m_spritePartnerTag[i].transform.localPosition = CalPositionOnMiniMap(partnerList[i].transform);
					m_spritePartnerTag[i].transform.localEulerAngles = new Vector3(0f, 0f, partnerList[i].transform.eulerAngles.y);
					m_spritePartnerTag[i].gameObject.SetActive(true);
				}
			}
			
			List<EasyUnitRPG> enemyList = null;
			{
				enemyList = MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.GetUnitList(m_playerUnit.m_targetUnitType);
			}

			for(int i = 0; i < m_spriteEnemyTag.Count; i++)
			{
				m_spriteEnemyTag[i].gameObject.SetActive(false);
			}
			for(int i = 0; i < m_spriteBossTag.Count; i++)
			{
				m_spriteBossTag[i].gameObject.SetActive(false);
			}

			if(enemyList != null)
			{
				for(int i = 0; i < enemyList.Count; i++)
				{
					if(enemyList[i].AIState == UnitRPGAIState.Slience)
						continue;
					// Enemy and boss tags share the list index: entry i uses boss tag i when
					// isboss is 1, otherwise enemy tag i.
					if(enemyList[i].m_tankParameters.isboss == 1)
					{
						m_spriteBossTag[i].transform.localPosition = CalPositionOnMiniMap(enemyList[i].transform);
						m_spriteBossTag[i].transform.localEulerAngles = new Vector3(0f, 0f, enemyList[i].transform.eulerAngles.y);
						m_spriteBossTag[i].gameObject.SetActive(true);
					}
					else
					{
						m_spriteEnemyTag[i].transform.localPosition = CalPositionOnMiniMap(enemyList[i].transform);
						m_spriteEnemyTag[i].transform.localEulerAngles = new Vector3(0f, 0f, enemyList[i].transform.eulerAngles.y);
						m_spriteEnemyTag[i].gameObject.SetActive(true);
					}
				}
			}
		}
		else
		{
			// With no player unit, only the player tag and enemy tags are hidden here.
			m_playerTagRoot.gameObject.SetActive(false);
			for(int i = 0; i < m_spriteEnemyTag.Count; i++)
			{
				m_spriteEnemyTag[i].gameObject.SetActive(false);
			}
		}
	}
	
	void UpdateCoolDown()
	{
		m_spriteFire.fillAmount = PlayerControlManagerRPG.Instance.NormalizedFireTime();
		// The AP button mirrors the normal fire fill only while the unit has an AP skill point and
		// shows empty otherwise. The bomb, cannon and Katyusha buttons share one fill from
		// NormalizedAirAttackTime.
		m_spriteFireAP.fillAmount = m_playerUnit.HasSkillPoint(BattleSpecialSkill.FireAP) ? m_spriteFire.fillAmount : 0f;
		m_spriteKatyusha.fillAmount = m_spriteCannon.fillAmount = m_spriteBomb.fillAmount = SkillManager.Instance.NormalizedAirAttackTime();
	}
	
	public void SetUnitHUD(EasyUnitRPG target, bool isShow, UnitHUDState state)
	{
		// For the controlled unit only TrackBroken is handled: it shows or hides the track-broken
		// sprite and adds a captain dialog when shown. Its other states are ignored.
		if(target.m_underControl)
		{
			if(state == UnitHUDState.TrackBroken)
			{
				m_playerTrackBrokenRoot.gameObject.SetActive(isShow);
				if(isShow)
				{
					GameMessageCenter.Instance.AddDialog(E_CaptainSentence.TrackBroken);
				}
			}
		}
		else
		{
			// The slot is the one BindHUD handed out and stored on the unit.
			m_unitHUDs[target.m_HUDIdx].SetState(state, isShow);
		}
	}
	
	void SetDirty(object[] objs)
	{
		// Adapter that lets the parameterless SetDirty be registered as a message handler.
		SetDirty();
	}
	
	void BindHUD(object[] objs)
	{
		// Takes the first free slot, clears it, binds objs[0] and stores the slot index on the
		// unit. When all 16 slots are taken, it logs a warning and the unit gets no slot.
		for(int i = 0; i < m_unitHUDs.Count; i++)
		{
			ContainerUnitInfo hud = m_unitHUDs[i];
			if(hud.IsFree)
			{
				hud.Clear();
				hud.IsFree = false;
				hud.m_unit = objs[0] as EasyUnitRPG;
				hud.m_unit.m_HUDIdx = i;
				return;
			}
		}
		
		LogManager.LogWarning("no enough huds!");
	}
	
	void UnBindHUD(object[] objs)
	{
		// objs[0] is the slot index. A slot that is already free only logs a warning. Otherwise
		// the slot is cleared.
		int hudIdx = (int)objs[0];
		ContainerUnitInfo hud = m_unitHUDs[hudIdx];
		
		if(hud.IsFree)
		{
			LogManager.LogWarning("unithud Already free");
			return;
		}
		
		hud.Clear();
	}
	
	void PlayerUnderAttack(object[] objs)
	{
		// Integer Random.Range excludes its maximum, so the overlay index is 0 or 1 and the flip
		// is one of Flip values 0, 1 or 2. Resetting before playing restarts a tween that is
		// already running.
		UITweener tween = m_tweenPlayerUnderAttackList[UnityEngine.Random.Range(0, m_tweenPlayerUnderAttackList.Count)];
		tween.GetComponent<UITexture>().flip = (UIBasicSprite.Flip)UnityEngine.Random.Range(0,3);
		tween.gameObject.SetActive(true);
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	void PlayerDestroyEnemy(object[] objs)
	{
		// Each fire-result handler swaps the sprite name on the shared result sprite and restarts
		// its tween, so a newer result replaces one still playing.
		m_spritePlayerFireResult.spriteName = "t_ui_battle_jihuimubiao";
		FireResultTween();
	}
	
	void PlayerFireHitEnemy(object[] objs)
	{
		m_spritePlayerFireResult.spriteName = "t_ui_battle_mingzhongmubiao";
		FireResultTween();
	}
	
	void PlayerFireHitCritical(object[] objs)
	{
		m_spritePlayerFireResult.spriteName = "t_ui_battle_zhimingyiji";
		FireResultTween();
	}
	
	void PlayerFireRicochet(object[] objs)
	{
		m_spritePlayerFireResult.spriteName = "t_ui_battle_caguozhuangjia";
		FireResultTween();
	}
	
	void PlayerFireEnemyTrackBroken(object[] objs)
	{
		m_spritePlayerFireResult.spriteName = "t_ui_battle_jiduanlvdai";
		FireResultTween();
	}
	
	void UpdateHp(object[] objs)
	{
		// objs holds the slot index, old HP, new HP and max HP. Going from 800 to 650 of 1000
		// gives delta1 0.8, delta2 0.65 and hpD −150.
		int hudIdx = (int)objs[0];
		int oldHP = (int)objs[1];
		int newHP = (int)objs[2];
		int hpMax = (int)objs[3];
		
		float delta1 = oldHP / (float)hpMax;
		float delta2 = newHP / (float)hpMax;
		int hpD = newHP - oldHP;
		
		ContainerUnitInfo info = m_unitHUDs[hudIdx];
		//Update UnitHUD
		if(info.m_unit != null && info.m_unit.UnderControl)
		{
			// A heal shows green with a plus sign and damage shows red. A change of 0 leaves the
			// label as it was.
			if(hpD > 0)
			{
				m_labelDamagePlayer.color = Color.green;
				m_labelDamagePlayer.text = "+" + hpD.ToString();
				m_labelDamagePlayer.gameObject.SetActive(true);
			}
			else if(hpD < 0)
			{
				m_labelDamagePlayer.color = Color.red;
				m_labelDamagePlayer.text = hpD.ToString();
				m_labelDamagePlayer.gameObject.SetActive(true);
			}
			
			// The trail is set to the old fraction only while it is hidden. The slider then jumps
			// to the new value, and UpdateHPDelta drains the gap: 0.8 to 0.65 takes about 0.21 s
			// at 0.7 per second.
			if(m_HpDelta.gameObject.activeSelf == false)
			{
				m_HpDelta.fillAmount = delta1;
			}
			m_HpDelta.gameObject.SetActive(true);
			
			m_sliderHP.value = delta2;
			m_labelHpRemain.text = info.m_unit.CurrentHP.ToString();
			m_labelHpMax.text = info.m_unit.m_maxHP.ToString();
		}
		else
		{
			// Other units pass both fractions and the change to their own slot.
			info.UpdateHP(delta1, delta2, hpD);
		}
	}
	
	void RefreshOccupyPVP(object[] objs)
	{
		if(m_playerUnit == null)
		{
			return;
		}
		int ownPoints;
		int enemyPoints;
		// The counts are swapped when the player is on the Enemy side, so ownPoints is always the
		// local side's points and enemyPoints the opponent's.
		if(m_playerUnit.m_unitType == UnitType.Player)
		{
			ownPoints = (int)objs[0];
			enemyPoints = (int)objs[1];
		}
		else
		{
			ownPoints = (int)objs[1];
			enemyPoints = (int)objs[0];
		}
		
		// Exactly 100 points decides the result, and own points are checked first. Any other pair
		// resets the result to None.
		if(ownPoints == 100)
		{
			GameDataCenter.Instance.BattleResult = E_BattleResult.Win;
		}
		else if(enemyPoints == 100)
		{
			GameDataCenter.Instance.BattleResult = E_BattleResult.Lose;
		}
		else
		{
			GameDataCenter.Instance.BattleResult = E_BattleResult.None;
		}
		
		// A side with 0 points has its slider hidden. For example, 35 shows slider 0.35 and label
		// "35".
		if(ownPoints > 0)
		{
			m_sliderPlayerOccupy.value = ownPoints / 100f;
			m_labelPlayerOccupyPoint.text = ownPoints.ToString();
			m_sliderPlayerOccupy.gameObject.SetActive(true);
		}
		else
		{
			m_sliderPlayerOccupy.gameObject.SetActive(false);
		}
		
		if(enemyPoints > 0)
		{
			m_sliderEnemyOccupy.value = enemyPoints / 100f;
			m_labelEnemyOccupyPoint.text = enemyPoints.ToString();
			m_sliderEnemyOccupy.gameObject.SetActive(true);
		}
		else
		{
			m_sliderEnemyOccupy.gameObject.SetActive(false);
		}
	}
	
	void ShowWatch(object[] objs)
	{
		// Only shows the stopwatch. Nothing in this class hides it again.
		m_watch.SetActive(true);
	}
	
	void BattleTutorial_1(object[] objs)
	{
		// The first tutorial step hides the sight switch, the fire button and the control-mode
		// button.
		m_SightSwitch.SetActive(false);
		m_spriteFire.gameObject.SetActive(false);
		m_ControlMode.SetActive(false);
	}
	
	void BattleTutorial_6(object[] objs)
	{
		// Stores the callback that the next fire press runs once, and shows the fire button.
		m_pressFireBtnCallback = objs[0] as Action;
		m_spriteFire.gameObject.SetActive(true);
	}
	
	void BattleTutorial_9(object[] objs)
	{
		// Stores the callback that the next scope switch runs once, shows the switch and hides the
		// fire button.
		m_scopeSwitchCallback = objs[0] as Action;
		m_SightSwitch.SetActive(true);
		m_spriteFire.gameObject.SetActive(false);
	}
	
	void BattleTutorial_10(object[] objs)
	{
		m_spriteFire.gameObject.SetActive(true);
	}
	
	void UpdateHPDelta()
	{
		// Drains 0.7 of the bar per second but never drops below the slider, and it snaps up if
		// the slider rises above it. A trail at 0.9 with the slider at 0.6 and 0.02 s frames goes
		// to 0.886.
		m_HpDelta.fillAmount = Mathf.Max(m_sliderHP.value, m_HpDelta.fillAmount - (0.7f * Time.deltaTime));
	}
	
	void FireResultTween()
	{
		// Activating, resetting and then playing forward replays the result animation from its
		// start every time.
		m_tweenPlayerFireResult.gameObject.SetActive(true);
		m_tweenPlayerFireResult.ResetToBeginning();
		m_tweenPlayerFireResult.PlayForward();
	}
}
