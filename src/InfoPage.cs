/*
 * Drives the main info page for the player and the crew. The page shows character slots, a
 * swipeable stat panel with one page for the player followed by one page per filled crew slot, a
 * summary of party bonuses, and a popup for levelling up that closes itself. Init and UpdatePage
 * refresh the slot list, the stat pages and the bonus text from GameManager. The currentInfoIdx
 * field is shared between the paging handlers and the title and arrow logic. The levelup popup
 * keeps its target and its costs in fields, so the window-opening methods must run before the
 * Levelup buttons.
 */
#region `System` Namespace
using System;
using System.Collections.Generic;
#endregion
#region `UnityEngine` Namespace
using UnityEngine;
#endregion
using DG.Tweening;

public class InfoPage : MainPage
{
	/// <summary>
	/// Half-width limit, in local units, within which the levelup frame can stay centred on the
	/// tapped slot.
	/// </summary>
	private const float levelupPosLimit = 172f;
	public UILabel btnRecallLabel;
	public UILabel btnQuestLabel;
	public UILabel btnDungeonLabel;
	public UILabel btnLimitLabel;
	public UILabel btnCollLabel;
	public UILabel btnPVPLabel;
	public MainCharacterListItem playerItem;
	public MainCharacterListItem[] crewItems;
	public UISprite levelupObj;
	public Transform levelupFrame;
	public UILabel levelupCostLabel1;
	public UILabel levelupCostLabel10;
	public UILabel levelupCostLabel100;
	public GameObject levelupEnable1;
	public GameObject levelupEnable10;
	public GameObject levelupEnable100;
	/// <summary>
	/// Null means the levelup popup targets the player; otherwise it targets this crew member in
	/// levelupReadySlot.
	/// </summary>
	private CrewData levelupReadyCrew;
	private int levelupReadySlot;
	/// <summary>
	/// Cost data for the open popup; costs[0..2] back the 1, 10 and 100 buttons.
	/// </summary>
	private LevelupWindowData levelupCostData;
	public GameObject infoLeftArrowObj;
	public GameObject infoRightArrowObj;
	public UICenterOnChild childObj;
	public InfoCharacterInfoItem playerInfoItem;
	public InfoCharacterInfoItem[] crewInfoItems;
	private int currentCrewCount;
	/// <summary>
	/// Index of the centred stat page: 0 is the player and 1..currentCrewCount are the filled crew
	/// slots.
	/// </summary>
	private int currentInfoIdx;
	public UILabel infoTitleLabel;
	public UILabel infoCrewSetLabel;
	private List<CrewBuffSet> crewBuffs = new List<CrewBuffSet>();
	public UILabel infoCrewBuffLabel;
	private List<string> crewNames = new List<string>();
	public UISprite noSlotSprite;
	public Vector3 noSlotPos;
	public UILabel menuButtonLabel1;
	public UILabel menuButtonLabel2;
	public UILabel menuButtonLabel3;
	public UILabel menuButtonLabel4;

	private void Awake()
	{
		// The centred child's GameObject name is parsed as its page index, so the info items must
		// be named "0", "1", and so on, or int.Parse throws.
		this.childObj.onCenter = delegate(GameObject centeredObject)
		{
			if (centeredObject == null)
			{
				return;
			}
			this.currentInfoIdx = int.Parse(centeredObject.name);
			this.SetInfoTitle();
		};
	}

	public override void SetText()
	{
		base.SetText();
		this.playerInfoItem.Init();
		for (int i = 0; i < this.crewInfoItems.Length; i++)
		{
			this.crewInfoItems[i].Init();
		}
		this.infoCrewSetLabel.text = GameManager.Instance.GetText("party_bonus");
		this.btnRecallLabel.text = GameManager.Instance.GetText("recall");
		this.btnQuestLabel.text = GameManager.Instance.GetText("quest");
		this.btnDungeonLabel.text = GameManager.Instance.GetText("dungeon");
		this.btnLimitLabel.text = GameManager.Instance.GetText("over_limit");
		this.btnCollLabel.text = GameManager.Instance.GetText("collosseum");
		this.btnPVPLabel.text = GameManager.Instance.GetText("pvp");
		this.menuButtonLabel1.text = GameManager.Instance.GetText("mine_title");
		this.menuButtonLabel2.text = GameManager.Instance.GetText("over_limit");
		this.menuButtonLabel3.text = GameManager.Instance.GetText("collosseum");
		this.menuButtonLabel4.text = GameManager.Instance.GetText("pvp");
	}

	/// <summary>
	/// Returns before base.Init when there is no player data, so SetText is also skipped in that
	/// case.
	/// </summary>
	public override void Init()
	{
		if (GameManager.Instance.PlayerData == null)
		{
			return;
		}
		base.Init();
		this.currentInfoIdx = 0;
		// Each Init starts the stat panel on the player page.
		this.childObj.CenterOn(this.playerInfoItem.transform);
		this.InitCharacterInfo();
		this.UpdateInfo();
		this.UpdateCrewBuffs();
	}

	/// <summary>
	/// Refreshes the slot visuals first, then rebuilds the stat pages, and re-renders an open
	/// levelup popup's costs against the current coin total.
	/// </summary>
	public override void UpdatePage()
	{
		base.UpdatePage();
		this.UpdateCrewInfo();
		this.UpdateInfo();
		this.InitCharacterInfo();
		this.UpdateLevelupWindow();
		this.UpdateCrewBuffs();
	}

	public void SetNotice(string message)
	{
	}

	public void InitCharacterInfo()
	{
		this.playerItem.SetPlayer();
		for (int i = 0; i < this.crewItems.Length; i++)
		{
			CrewData currentCrew = GameManager.Instance.GetCurrentCrew(i);
			this.crewItems[i].SetData(i, currentCrew);
		}
	}

	public void UpdateCrewInfo()
	{
		this.playerItem.UpdateCharacter();
		for (int i = 0; i < this.crewItems.Length; i++)
		{
			this.crewItems[i].UpdateCharacter();
		}
	}

	/// <summary>
	/// With buffs A and B, the first pass sets the label to A and the second appends ",B", giving
	/// "A,B". The first index overwrites any earlier text.
	/// </summary>
	private void UpdateCrewBuffs()
	{
		this.crewBuffs = GameManager.Instance.partyBuffs;
		if (this.crewBuffs.Count == 0)
		{
			this.infoCrewBuffLabel.text = GameManager.Instance.GetText("none");
			return;
		}
		for (int i = 0; i < this.crewBuffs.Count; i++)
		{
			this.infoCrewBuffLabel.text = ((i != 0) ? (this.infoCrewBuffLabel.text + "," + GameManager.Instance.GetText(this.crewBuffs[i].name)) : GameManager.Instance.GetText(this.crewBuffs[i].name));
		}
	}

	public void LevelupWindowPlayer(float pos)
	{
		this.levelupReadyCrew = null;
		this.levelupCostData = GameManager.Instance.GetPlayerNeedCoinLevelup();
		this.UpdateLevelupWindow();
		this.OpenLevelupWindow(pos);
	}

	/// <summary>
	/// Each button's enable object shows only when coin covers that tier's cost, and the Levelup
	/// buttons check that object before acting.
	/// </summary>
	private void UpdateLevelupWindow()
	{
		if (this.levelupCostData == null)
		{
			return;
		}
		this.levelupCostLabel1.text = GameManager.Instance.GetNumText(this.levelupCostData.costs[0]);
		this.levelupEnable1.SetActive(GameManager.Instance.PlayerData.coin >= this.levelupCostData.costs[0]);
		this.levelupCostLabel10.text = GameManager.Instance.GetNumText(this.levelupCostData.costs[1]);
		this.levelupEnable10.SetActive(GameManager.Instance.PlayerData.coin >= this.levelupCostData.costs[1]);
		this.levelupCostLabel100.text = GameManager.Instance.GetNumText(this.levelupCostData.costs[2]);
		this.levelupEnable100.SetActive(GameManager.Instance.PlayerData.coin >= this.levelupCostData.costs[2]);
	}

	public void LevelupWindowCrew(float pos, CrewData crew, int slot)
	{
		this.levelupReadySlot = slot;
		this.levelupReadyCrew = crew;
		// Costs depend on the crew's id and its current level.
		this.levelupCostData = GameManager.Instance.GetCrewNeedCoinLevelup(crew.id, crew.level);
		this.UpdateLevelupWindow();
		this.OpenLevelupWindow(pos);
	}

	private void OpenLevelupWindow(float pos)
	{
		// Cancelling the pending close restarts the 5-second auto-close whenever the popup is
		// reopened.
		base.CancelInvoke("CloseLevelupWindow");
		this.levelupObj.gameObject.SetActive(true);
		DOTween.To(() => this.levelupObj.alpha, delegate(float x)
        {
			this.levelupObj.alpha = x;
		}, 1f, 0.5f).OnComplete(delegate
        {
			base.Invoke("CloseLevelupWindow", 5f);
		});
		Vector3 localPosition = this.levelupObj.transform.localPosition;
		this.levelupObj.transform.localPosition = new Vector3(pos, localPosition.y, localPosition.z);
		// Within ±172 the frame stays centred on the popup. Beyond that it is pulled back: pos=200
		// gives frameX=172-200=-28, and pos=-200 gives frameX=-172+200=28, so the frame's centre
		// stays at ±172.
		if (Mathf.Abs(pos) <= levelupPosLimit)
		{
			localPosition = this.levelupFrame.localPosition;
			this.levelupFrame.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
			return;
		}
		float frameX = 0f;
		if (pos < 0f)
        {
			frameX = -levelupPosLimit - pos;
		}
        else
        {
			frameX = levelupPosLimit - pos;
		}
		localPosition = this.levelupFrame.localPosition;
		this.levelupFrame.localPosition = new Vector3(frameX, localPosition.y, localPosition.z);
	}

	/// <summary>
	/// Also cancels the pending Invoke, so calling it by hand does not trigger a second fade later.
	/// </summary>
	private void CloseLevelupWindow()
	{
		base.CancelInvoke("CloseLevelupWindow");
		DOTween.To(() => this.levelupObj.alpha, delegate(float x)
		{
			this.levelupObj.alpha = x;
		}, 0f, 0.5f).OnComplete(delegate
        {
			this.levelupObj.gameObject.SetActive(false);
		});
	}

	public void Levelup1()
	{
		if (!this.levelupEnable1.activeSelf)
		{
			return;
		}
		if (this.levelupCostData.maxUpgrade >= 1)
		{
			this.Levelup(1);
		}
	}

	public void Levelup10()
	{
		if (!this.levelupEnable10.activeSelf)
		{
			return;
		}
		// When fewer than 10 levels are allowed, the button spends whatever maxUpgrade permits;
		// for example, maxUpgrade=7 levels up by 7.
		if (this.levelupCostData.maxUpgrade < 10)
		{
			this.Levelup(this.levelupCostData.maxUpgrade);
			return;
		}
		this.Levelup(10);
	}

	/// <summary>
	/// Despite its name, this button levels up by at most 50, or by maxUpgrade when that is lower.
	/// </summary>
	public void Levelup100()
	{
		if (!this.levelupEnable100.activeSelf)
		{
			return;
		}
		if (this.levelupCostData.maxUpgrade < 50)
		{
			this.Levelup(this.levelupCostData.maxUpgrade);
			return;
		}
		this.Levelup(50);
	}

	/// <summary>
	/// The result decides which branch runs: a set levelupReadyCrew upgrades that crew member,
	/// otherwise the player is upgraded. Nothing changes on screen if the GameManager upgrade
	/// returns false.
	/// </summary>
	private void Levelup(int up)
	{
		if (this.levelupReadyCrew != null)
		{
			if (GameManager.Instance.UpgradeCrew(this.levelupReadyCrew, up))
			{
				this.crewItems[this.levelupReadySlot].LevelupEffect();
				// The effect receives the level read back from GameManager after the upgrade.
				BattleManager.Instance.crewLevelEffect[this.levelupReadySlot].PlayEffect(GameManager.Instance.GetCrewData(this.levelupReadyCrew.id).level);
				// The cached CrewData level is raised by hand so the next cost lookup uses the new
				// level; for example, level 5 plus 10 asks for costs at level 15.
				this.levelupReadyCrew.level += up;
				this.levelupCostData = GameManager.Instance.GetCrewNeedCoinLevelup(this.levelupReadyCrew.id, this.levelupReadyCrew.level);
				this.UpdateLevelupWindow();
			}
		}
		else if (GameManager.Instance.UpgradePlayerLevel(up))
		{
			this.playerItem.LevelupEffect();
			BattleManager.Instance.playerLevelEffect.PlayEffect(GameManager.Instance.PlayerData.level);
			this.levelupCostData = GameManager.Instance.GetPlayerNeedCoinLevelup();
			this.UpdateLevelupWindow();
		}
	}

	private void SetInfoTitle()
	{
		if (GameManager.Instance.PlayerData == null)
		{
			return;
		}
		// Page 0 titles the player with the recall value formatted in. Crew pages map to
		// crewNames[idx-1], and an index outside that list keeps the old title.
		if (this.currentInfoIdx == 0)
		{
			this.infoTitleLabel.text = string.Format(GameManager.Instance.GetText("player_character_name"), GameManager.Instance.PlayerData.recall);
			this.infoLeftArrowObj.SetActive(false);
		}
		else
		{
			this.infoLeftArrowObj.SetActive(true);
			if (this.currentInfoIdx > 0 && this.currentInfoIdx <= this.crewNames.Count)
			{
				this.infoTitleLabel.text = this.crewNames[this.currentInfoIdx - 1];
			}
		}
		// The right arrow hides on the last filled crew page.
		this.infoRightArrowObj.SetActive(this.currentInfoIdx < this.currentCrewCount);
	}

	/// <summary>
	/// Crew page n sits at crewInfoItems[n-1], so the page to its left is crewInfoItems[n-2]; pages
	/// 0 and 1 both lead to the player page.
	/// </summary>
	public void OnInfoLeft()
	{
		if (this.currentInfoIdx > 1)
		{
			this.childObj.CenterOn(this.crewInfoItems[this.currentInfoIdx - 2].transform);
			return;
		}
		this.childObj.CenterOn(this.playerInfoItem.transform);
	}

	/// <summary>
	/// The next page, currentInfoIdx+1, is crewInfoItems[currentInfoIdx].
	/// </summary>
	public void OnInfoRight()
	{
		this.childObj.CenterOn(this.crewInfoItems[this.currentInfoIdx].transform);
	}

	public void OnCharacterClick(int idx)
	{
		// A negative index selects the player.
		if (idx < 0)
		{
			this.childObj.CenterOn(this.playerInfoItem.transform);
			return;
		}
		// Counts only filled slots, in crewSlot order, so pageIdx matches the page order built in
		// UpdateInfo.
		int pageIdx = -1;
		foreach (KeyValuePair<string, int> slot in GameManager.Instance.PlayerData.crewSlot)
		{
			if (slot.Value > 0)
			{
				pageIdx++;
				if (int.Parse(slot.Key) == idx)
				{
					this.childObj.CenterOn(this.crewInfoItems[pageIdx].transform);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Packs the filled slots (slot value &gt; 0) into crewInfoItems in crewSlot order and hides
	/// the rest, so page numbers skip empty slots. The crew count and crewNames built here feed
	/// SetInfoTitle and the arrows.
	/// </summary>
	private void UpdateInfo()
	{
		this.crewNames.Clear();
		this.playerInfoItem.SetData(GameManager.Instance.GetPlayerStatData());
		int crewCount = 0;
		foreach (KeyValuePair<string, int> slot in GameManager.Instance.PlayerData.crewSlot)
		{
			if (slot.Value > 0)
			{
				this.crewInfoItems[crewCount].SetData(GameManager.Instance.GetCrewStatData(slot.Value));
				this.crewInfoItems[crewCount].gameObject.SetActive(true);
				CrewData crewData = GameManager.Instance.GetCrewData(slot.Value);
				this.crewNames.Add(GameManager.Instance.GetText(crewData.name) + string.Format(GameManager.Instance.GetText("reinforce_name"), crewData.reinforce));
				crewCount++;
			}
		}
		// Unused info items are deactivated so that only filled crews remain swipeable.
		if (crewCount < this.crewInfoItems.Length)
		{
			for (int i = crewCount; i < this.crewInfoItems.Length; i++)
			{
				this.crewInfoItems[i].gameObject.SetActive(false);
			}
		}
		this.currentCrewCount = crewCount;
		this.SetInfoTitle();
	}

	public void OnInfoQuestion()
	{
		UIManager.Instance.OpenPopup("party_bonus");
	}

	/// <summary>
	/// Bounces a sprite over the crew slot at index openedCrewSlot, and does nothing once 5 or more
	/// slots are open.
	/// </summary>
	public void NoSlotEffect()
	{
		int openedSlot = GameManager.Instance.PlayerData.openedCrewSlot;
		if (openedSlot >= 5)
		{
			return;
		}
		this.noSlotSprite.gameObject.SetActive(true);
		this.noSlotSprite.transform.localPosition = new Vector3(this.crewItems[openedSlot].transform.localPosition.x, this.noSlotPos.y, this.noSlotPos.z);
		this.noSlotSprite.alpha = 1f;
		// Five chained 50-unit moves, then a fade with a final move, bounce the sprite and leave
		// it where it started.
		this.noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f, false).SetRelative(true).OnComplete(delegate
		{
			this.noSlotSprite.transform.DOLocalMoveY(50f, 0.3f, false).SetRelative(true).OnComplete(delegate
			{
				this.noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f, false).SetRelative(true).OnComplete(delegate
				{
					this.noSlotSprite.transform.DOLocalMoveY(50f, 0.3f, false).SetRelative(true).OnComplete(delegate
					{
						this.noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f, false).SetRelative(true).OnComplete(delegate
						{
							DOTween.To(() => this.noSlotSprite.alpha, delegate(float x)
                            {
								this.noSlotSprite.alpha = x;
							}, 0f, 0.3f).OnComplete(delegate
                            {
								this.noSlotSprite.gameObject.SetActive(false);
							});
							this.noSlotSprite.transform.DOLocalMoveY(50f, 0.3f, false).SetRelative(true);
						});
					});
				});
			});
		});
	}

	public void UnlockEffect(int slot)
	{
		this.crewItems[slot].UnlockEffect();
	}

	public void OnMenuMine()
	{
		UIManager.Instance.OpenPopup("mine");
	}

	public void OnOverLimit()
	{
		UIManager.Instance.OpenPopup("over_limit");
	}

	public void OnCollosseum()
	{
		UIManager.Instance.OpenMessage(GameManager.Instance.GetText("ready_to_update"));
	}

	public void OnPVP()
	{
		UIManager.Instance.OpenMessage(GameManager.Instance.GetText("ready_to_update"));
	}
}
