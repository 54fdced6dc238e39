/*
 * PVE campaign picker with a chapter view and a section view. Init builds the chapter buttons from
 * the user's chapters, locking those past the chapter of the furthest section reached, then opens
 * the chapter of the next battle section straight away. The section view gives each grid cell a
 * section id, stars and a lock state, and queues a click on the furthest section. A section click
 * fills the detail pane. The chosen chapter and section are stored in UIInternalCache, which the
 * Enter Battle request reads. The fight-start response, handled only while the control is enabled,
 * loads the map scene.
 */
using System;
using System.Collections.Generic;
using LitJson;
using TKBaseValue;
using TKData;
using TKMsg;
using UnityEngine;

public class CampaignControl : GameUIControlBase {
	public GameObject m_buttonChapter;
	public Dictionary<int, Transform> m_sectionGroupRootDic;
	public Transform m_onSelectedFX;
	public GameObject m_Container_SectionDetail;
	public int m_selectedChapterId;
	/// <summary>
	/// Init resets this to 1. A section click overwrites it and mirrors it into
	/// UIInternalCache.SectionIdSelected.
	/// </summary>
	public int m_selectedSectionId;
	private GameObject m_chapterRoot;
	private GameObject m_sectionRoot;
	private UIGrid m_gridSections;
	private GameObject m_enterBattleObj;
	private Transform m_chapterBtns;
	/// <summary>
	/// These show the default tank's shell, steel and gas costs in the section detail.
	/// </summary>
	private UILabel m_Need1;
	private UILabel m_Need2;
	private UILabel m_Need3;

	public CampaignControl () {}

	protected override void Awake ()
	{
		// Every lookup is by child name, so each named child must exist under the given root.
		this.m_chapterRoot = QuickTool.FindChildRecursively (base.transform, "Container_Chapters").gameObject;
		this.m_sectionRoot = QuickTool.FindChildRecursively (base.transform, "Container_Sections").gameObject;
		this.m_gridSections = QuickTool.FindChildRecursively (this.m_sectionRoot.transform, "Grid_Sections").GetComponent<UIGrid> ();
		this.m_enterBattleObj = QuickTool.FindChildRecursively (base.transform, "ButtonEnterBattle").gameObject;
		this.m_chapterBtns = QuickTool.FindChildRecursively (this.m_chapterRoot.transform, "Container_ChapterBtns");
		this.m_Container_SectionDetail = QuickTool.FindChildRecursively (base.transform, "Container_SectionDetail").gameObject;
		this.m_Need1 = QuickTool.FindChildRecursively (this.m_sectionRoot.transform, "Label_m_Need1").GetComponent<UILabel> ();
		this.m_Need2 = QuickTool.FindChildRecursively (this.m_sectionRoot.transform, "Label_m_Need2").GetComponent<UILabel> ();
		this.m_Need3 = QuickTool.FindChildRecursively (this.m_sectionRoot.transform, "Label_m_Need3").GetComponent<UILabel> ();
		base.Awake ();
	}

	public override void Init ()
	{
		// Init sets up the chapter view, but InitChapterButtons ends by opening a chapter, so the
		// screen actually lands on the section view.
		this.m_chapterRoot.SetActive (true);
		this.m_sectionRoot.SetActive (false);
		this.m_enterBattleObj.SetActive (false);
		this.m_selectedSectionId = 1;
		this.InitChapterButtons ();
		Singleton<GameUIControlManager>.Instance.ProcessMsg ((int)UIControlName.UI_Top, (int)GarageMsgDefine.MsgID.UpdateSelectTitle, new object[] {
			"campaign"
		});
		base.Init ();
	}

	private void InitChapterButtons ()
	{
		MapArray<int, UserChapter> userChapterlist = Singleton<GameDataCenter>.Instance.UserChapterlist;
		// Set from the current section, then overwritten by the OnButtonChapterClick call at the
		// end with the next battle section's chapter.
		this.m_selectedChapterId = Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (Singleton<GameDataCenter>.Instance.CurrentSection.currentsectionid).chapterid;
		for (int i = 0; i < this.m_chapterBtns.childCount; i++) {
			this.m_chapterBtns.GetChild (i).gameObject.SetActive (false);
		}
		int chapterid = Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid).chapterid;
		for (int j = 0; j < userChapterlist.Count; j++) {
			UserChapter uChapter = userChapterlist.GetValue (j);
			// Button j must exist for every chapter, so Container_ChapterBtns needs at least as
			// many children as there are chapters. Buttons left over stay hidden by the loop
			// above.
			GameObject chapterButton = this.m_chapterBtns.GetChild (j).gameObject;
			chapterButton.SetActive (true);
			QuickTool.FindChildRecursively (chapterButton.transform, "Label_m_ChapterName").gameObject.GetComponent<UILabel> ().text = uChapter.chaptername;
			GameObject lockTexture = QuickTool.FindChildRecursively (chapterButton.transform, "Texture_Lock").gameObject;
			GameObject titleContainer = QuickTool.FindChildRecursively (chapterButton.transform, "Container_Title").gameObject;
			UILabel rewardLabel = QuickTool.FindChildRecursively (chapterButton.transform, "Label_m_Reward").GetComponent<UILabel> ();
			UIButton button = chapterButton.GetComponent<UIButton> ();
			// The button index is compared with the chapter of the furthest section. For example,
			// if that chapter is 2, buttons 0 to 2 are enabled, while 3 onward show the lock and
			// lose their title.
			if (j > chapterid) {
				button.enabled = false;
				button.SetState (UIButtonColor.State.Disabled, true);
				lockTexture.SetActive (true);
				titleContainer.SetActive (false);
				rewardLabel.gameObject.SetActive (false);
			} else {
				button.enabled = true;
				button.SetState (UIButtonColor.State.Normal, true);
				lockTexture.SetActive (false);
				titleContainer.SetActive (true);
				rewardLabel.gameObject.SetActive (false);
			}
		}
		this.OnButtonChapterClick (Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (Singleton<GameDataCenter>.Instance.CurrentSection.NextBattleSectionId).chapterid);
	}

	public void OnButtonChapterClick (int chapterIdx)
	{
		// Stores the chapter both locally and in the shared cache that OnButtonEnterBattleClick
		// sends.
		Singleton<GameDataCenter>.Instance.UIInternalCache.ChapterIdSelected = (this.m_selectedChapterId = chapterIdx);
		this.m_chapterRoot.SetActive (false);
		this.m_sectionRoot.SetActive (true);
		this.m_enterBattleObj.SetActive (true);
		this.SelectLastAvailableSection ();
	}

	private void SelectLastAvailableSection ()
	{
		UserChapter chapter = Singleton<GameDataCenter>.Instance.UserChapterlist.GetValue (this.m_selectedChapterId);
		int sectionCount = chapter.usersectionids.Length;
		GameObject sectionButtonToClick = null;
		// Grid cell i takes chapter.usersectionids[i], so the grid must not have more cells than
		// the chapter has sections.
		for (int i = 0; i < this.m_gridSections.transform.childCount; i++) {
			Transform child = this.m_gridSections.transform.GetChild (i);
			int sectionId = chapter.usersectionids [i];
			// The id is stored on the cell so that OnButtonSectionClick can read it back from the
			// clicked object.
			child.GetComponent<IntHelperBehaviour> ().m_intValue = sectionId;
			UserSection section = Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (sectionId);
			QuickTool.FindChildRecursively (child, "Label_m_Title_Section").GetComponent<UILabel> ().text = section.sectionname;
			// Ids below the furthest section count as cleared and show their stars. The furthest
			// itself is enabled with the New badge and chosen for the click. Later ids are
			// disabled. For example, ids [4,5,6] with max 5 give: 4 cleared, 5 new and chosen, 6
			// locked.
			if (sectionId < Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid) {
				this.SetSectionCellInfo (child, true, section.star);
			} else if (sectionId == Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid) {
				sectionButtonToClick = child.gameObject;
				this.SetSectionCellInfo (child, true, 0);
			} else {
				this.SetSectionCellInfo (child, false, -1);
			}
		}
		// If the furthest section lies beyond this chapter's last id, the whole chapter is cleared
		// and the first cell is chosen instead. For example, ids [4,5,6] with max 9 choose cell 0.
		if (Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid > chapter.usersectionids [sectionCount - 1]) {
			sectionButtonToClick = this.m_gridSections.transform.GetChild (0).gameObject;
		}
		// The click is queued through TKActionManager and delivered to the chosen cell as an
		// OnClick message, rather than calling OnButtonSectionClick here.
		Singleton<TKActionManager>.Instance.AddAction (delegate() {
			sectionButtonToClick.SendMessage ("OnClick");
		});
	}

	private void SetSectionCellInfo (Transform root, bool enable, int starNum)
	{
		UIButton button = root.GetComponent<UIButton> ();
		UIToggle toggle = root.GetComponent<UIToggle> ();
		// Resetting the toggle clears any earlier selection. The collider switch keeps disabled
		// cells from receiving clicks.
		toggle.value = false;
		root.collider.enabled = enable;
		button.enabled = enable;
		if (enable) {
			button.SetState (UIButtonColor.State.Normal, true);
		} else {
			button.SetState (UIButtonColor.State.Disabled, true);
		}
		GameObject starContainer = QuickTool.FindChildRecursively (root, "Container_Star").gameObject;
		GameObject newSprite = QuickTool.FindChildRecursively (root, "Sprite_New").gameObject;
		// starNum selects the badge. Above 0 lights that many stars, up to three (2 lights stars 1
		// and 2); 0 shows the New sprite; a negative value shows neither. A cleared section with 0
		// stars also gets New.
		if (starNum > 0) {
			starContainer.SetActive (true);
			newSprite.SetActive (false);
			QuickTool.FindChildRecursively (starContainer.transform, "Sprite_Star1").GetChild (0).gameObject.SetActive (starNum > 0);
			QuickTool.FindChildRecursively (starContainer.transform, "Sprite_Star2").GetChild (0).gameObject.SetActive (starNum > 1);
			QuickTool.FindChildRecursively (starContainer.transform, "Sprite_Star3").GetChild (0).gameObject.SetActive (starNum > 2);
		} else if (starNum == 0) {
			starContainer.SetActive (false);
			newSprite.SetActive (true);
		} else {
			starContainer.SetActive (false);
			newSprite.SetActive (false);
		}
	}

	public void OnButtonSectionClick (GameObject sectionBtn)
	{
		// The section id comes from the IntHelperBehaviour set in SelectLastAvailableSection, and
		// it is cached for the battle request.
		Singleton<GameDataCenter>.Instance.UIInternalCache.SectionIdSelected = (this.m_selectedSectionId = sectionBtn.GetComponent<IntHelperBehaviour> ().m_intValue);
		this.ShowSectionDetail ();
	}

	private void ShowSectionDetail ()
	{
		// The costs shown are the default tank's, whichever section is selected.
		UserTank defaultTank = LeeUtility.Instance.GetDefaultTank ();
		this.m_Need1.text = defaultTank.tankEquipShellcost.ToString ();
		this.m_Need2.text = defaultTank.tankEquipSteelcost.ToString ();
		this.m_Need3.text = defaultTank.tankEquipGascost.ToString ();
		UserSection section = Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (this.m_selectedSectionId);
		GameObject sectionNameLabel = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Label_m_SectionName").gameObject;
		sectionNameLabel.GetComponent<UILabel> ().text = section.sectionname;
		GameObject sectionDescLabel = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Label_m_SectionDesc").gameObject;
		sectionDescLabel.GetComponent<UILabel> ().text = section.sectiondesc;
		GameObject star1 = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Sprite_m_Star1").gameObject;
		GameObject star2 = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Sprite_m_Star2").gameObject;
		GameObject star3 = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Sprite_m_Star3").gameObject;
		star1.SetActive (section.star > 0);
		star2.SetActive (section.star > 1);
		star3.SetActive (section.star > 2);
		GameObject rewardGrid = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Grid_Rewards").gameObject;
		// DestroyImmediate lowers childCount at once. A deferred Destroy would leave the count
		// unchanged, and this loop would not end.
		while (rewardGrid.transform.childCount > 0) {
			UnityEngine.Object.DestroyImmediate (rewardGrid.transform.GetChild (0).gameObject);
		}
		// The template must sit outside Grid_Rewards, or the loop above would already have
		// destroyed it.
		GameObject rewardTemplate = QuickTool.FindChildRecursively (this.m_Container_SectionDetail.transform, "Btn_Parts_Prefab").gameObject;
		rewardTemplate.SetActive (false);
		UserSectionMode userSectionMode = null;
		// Only Easy rewards are listed, matching the Easy difficulty sent by
		// OnButtonEnterBattleClick. With no Easy mode, the grid stays empty and is not
		// repositioned.
		if (section.sectionmode.ContainsKey (PVESectionDifficulty.Easy)) {
			userSectionMode = section.sectionmode [PVESectionDifficulty.Easy];
			for (int i = 0; i < userSectionMode.rewards.Length; i++) {
				int rewardId = userSectionMode.rewards [i];
				if (Singleton<GameDataCenter>.Instance.RewardCfg.ContainsKey (rewardId)) {
					RewardCfg rewardCfg = Singleton<GameDataCenter>.Instance.RewardCfg [rewardId];
					// The icon is set on the template before cloning, so each clone copies its own
					// reward's icon. Reward ids without a RewardCfg entry add nothing.
					string spriteName = Common.GetIconUrl (rewardCfg.type, rewardCfg.typeid);
					GameObject rewardIcon = QuickTool.FindChildRecursively (rewardTemplate.transform, "Sprite_Icon").gameObject;
					rewardIcon.GetComponent<UISprite> ().spriteName = spriteName;
					GameObject rewardItem = NGUITools.AddChild (rewardGrid, rewardTemplate);
					rewardItem.SetActive (true);
				}
			}
			rewardGrid.GetComponent<UIGrid> ().Reposition ();
		}
	}

	public void OnButtonBackToChapterClick ()
	{
		this.m_chapterRoot.SetActive (true);
		this.m_sectionRoot.SetActive (false);
		this.m_enterBattleObj.SetActive (false);
	}

	public void OnButtonEnterBattleClick ()
	{
		// Chapter and section come from UIInternalCache, which OnButtonChapterClick and
		// OnButtonSectionClick fill.
		Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode = GameMode.PVE;
		TKMsgManager.MsgHandler.ClientReq_PVEFightStart (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode, PVESectionDifficulty.Easy, Singleton<GameDataCenter>.Instance.UIInternalCache.ChapterIdSelected, Singleton<GameDataCenter>.Instance.UIInternalCache.SectionIdSelected);
	}

	public void OnButtonPVPClick ()
	{
		Singleton<GameUIControlManager>.Instance.PopUI ();
		Singleton<GameUIControlManager>.Instance.PushUI (UIControlName.UI_PvPSection);
	}

	public void OnButtonChallengeClick ()
	{
		Singleton<GameUIControlManager>.Instance.PopUI ();
		Singleton<GameUIControlManager>.Instance.PushUI (UIControlName.UI_Challenge);
	}

	protected override void OnEnable ()
	{
		// The fight-start handler is registered only while this control is enabled.
		Singleton<GameHttpResponseManger>.Instance.AddMap (TKMsgHandler.ResponseID.PVEFightStart, new GameHttpResponseManger.HttpResponseNofity (this.PVEFightStartResponse));
		base.OnEnable ();
	}

	protected override void OnDisable ()
	{
		// A new delegate with the same target and method compares equal to the one added in
		// OnEnable.
		Singleton<GameHttpResponseManger>.Instance.RemoveMap (TKMsgHandler.ResponseID.PVEFightStart, new GameHttpResponseManger.HttpResponseNofity (this.PVEFightStartResponse));
		base.OnDisable ();
	}

	private void PVEFightStartResponse (JsonData data)
	{
		// The response data is not read. The map comes from GameDataCenter's current section and
		// is stored as LevelToLoad before the loading scene starts.
		string mapname = Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue (Singleton<GameDataCenter>.Instance.CurrentSection.currentsectionid).mapname;
		Singleton<GameDataCenter>.Instance.LevelToLoad = mapname;
		LoadingSceneHelper.NewScene ();
	}
}
