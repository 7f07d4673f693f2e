/*
 * Runs the game's central state as one persistent Unity object: it loads the stage, monster,
 * equipment, skill, crew and quest tables from JSON resources, holds the player's UserData, keeps
 * a server-based clock in Unix seconds, serves localized text, and implements the spend, grant,
 * upgrade and reward actions. Startup is a chain driven by the loadState setter, where each
 * assignment runs that step and COMPLETE starts the battle scene. Actions check currency through
 * UseCoin, UseGem or UseBadge, change playerData, refresh MainManager and BattleManager, report
 * progress to UpdateQuest and then call SavePlayerData. SavePlayerData writes nothing until
 * loading is COMPLETE, the server time has been set and player data exists, so earlier changes
 * stay in memory. The clock advances once per second through Invoke, and each change of hour
 * switches the time buff and may reset daily quests.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using JsonFx.Json;

public class GameManager : MonoBehaviour
{
	public const string version = "1.1.22";	// 빌드할때마다 올려야함

	public const string AppURL = "https://play.google.com/store/apps/details?id=com.renvelia.BeMyFriend";
	
	public const string ResearchDescText = "research_desc_";
	public const string crewIconResourceName = "monster_";

	private const string crewSummonString = "monster_{0}_summon"; // 첫만남 업적 제목
	private const string crewNameString = "monster_{0}_{1}";	// 몬스터이름
	private const string crewDescString = "monster_{0}_desc";	// 몬스터 업적 설명
	/// <summary>
	/// The second placeholder is the grade letter that GetCrewData derives from CrewGrade: a when
	/// no case matches, b for blue, c for orange, d for red and e for purple.
	/// </summary>
	private const string crewMemoryString = "monster_{0}_{1}_memory";	// 몬스터 대사
	private const string crewRecallString = "monster_{0}_recall"; // 윤회업적대사
	
	private const string crewPathString = "Prefabs/Crew/{0}"; // 동료몬스터 모델 프리팹
	public const string monsterPathString = "Prefabs/Monster/{0}"; // 몬스터 모델 프리팹
	
	private const string crewIconPathString = "Graphic/monster_icon/{0}"; // 몬스터 아이콘 패스

	private const string equipmentSetName = "equip_set_name_{0}"; // 세트 장비 이름
	private const string equipmentSetDesc = "equip_set_desc_{0}"; // 세트 장비 설명
	private const string equipNameStr = "equip_name_{0}"; // 장비 이름

	/// <summary>
	/// Idle coin is capped here: GetWaitRewardCoin clamps waitCoinTime to this many seconds, and
	/// ScheduleNotification times the coin push for when the cap would be reached. minRewardTime is
	/// the floor below which that method pays nothing.
	/// </summary>
	public const int maxRewardTime = 21600;	// 최대 보상 지급시간
	public const int minRewardTime = 60;	// 최소 보상 지급시간

	private const string pushMessageKey = "push_message_{0}";
	private const int pushMessageMax = 6;
	
	/// <summary>
	/// Holds the same format as equipmentSetName; GetEquipSetName and the EQUIP reward messages
	/// read this constant, so a change to the key format must be made in both.
	/// </summary>
	private const string equipSetName = "equip_set_name_{0}";
	
	/// <summary>
	/// Seconds after a potion is used during which the next one costs extra: GetPotionRemainTime
	/// counts down from it, and BuyShopItem adds removePotionWaitTimeCost to a gem price while it
	/// is above zero.
	/// </summary>
	private const int potionBuyTerm = 900;
	public const int removePotionWaitTimeCost = 10;	// 포션 대기 시간 초기화 gem 비용
	/// <summary>
	/// The three free-chest waits are compared with the seconds since playerData.freeCoinTime,
	/// freeGemTime and freeCardTime; IsNewChest reports a chest as soon as any remaining time
	/// reaches zero.
	/// </summary>
	public const int freeCoinTerm = 900;	// 코인 무료 대기시간 15분
	public const int freeGemTerm = 3600;	// 젬 무료 대기시간 1시간
	public const int freeCardTerm = 60 * 60 * 3;	// 몬스터 조각 무료 대기시간 3시간
	/// <summary>
	/// Seconds the venice shop stays open after CheckVeniceShop stores its start time;
	/// GetVeniceRemainTime counts down from it. autoChargeAdTime plays the same role for the
	/// AutoAdCharge timestamp read by GetAutoChargeRemainTime.
	/// </summary>
	public const int veniceTime = 3600;
	public const int autoChargeAdTime = 900;

	/// <summary>
	/// EvolveCrew charges this flat coin amount for each evolution, whatever the crew's current
	/// reinforce count; only the badge cost grows with reinforce.
	/// </summary>
	public const ulong crewReinforceRequireCoin = 10000000;	// 동료몬스터 진화할때 필요한 코인?

	/// <summary>
	/// EnterOverLimit compares playerData.enterLimit against this; GetOverLimitProgressData sets
	/// the counter back to zero when the stored play day differs from GetToday.
	/// </summary>
	public const int limitEnterPerDay = 3;// 오버리미트 하루 입장 횟수

	// 싱글톤 인스턴스
	private static GameManager _instance;

	/// <summary>
	/// Returns the cached instance, else the one already in the scene, else a clone of the
	/// Resources prefab. Because Awake calls DontDestroyOnLoad, the same object carries playerData
	/// and the clock across scene loads; a clone made here runs its own Awake when active, so the
	/// load chain starts from INIT.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<GameManager>();
				if(_instance == null)
				{
					GameObject prefab = Resources.Load("Prefabs/GameManager") as GameObject;
					GameObject obj = Instantiate<GameObject>(prefab);
					obj.name = "GameManager";
					_instance = obj.GetComponent<GameManager>();
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// When set, Awake removes from shopItemModel each item that grants AUTO_SCROLL, either
	/// directly or inside its package rewards.
	/// </summary>
	public bool IsPremium = false;	// 유료 버전

	public bool versionPass = false;
	/// <summary>
	/// Chooses the login path: true connects the game service and holds StartBattle and
	/// ForceSavePlayerData back until GooglePlayConnection reports connected; false loads player
	/// data on a ten second timer instead.
	/// </summary>
	public bool needLogin; // 로그인 필요한 버전이면 true로 지정후 배포
	/// <summary>
	/// When false, LoadModelData skips non-daily quests entirely and UpdateQuest skips them as
	/// well, so only daily quests are tracked.
	/// </summary>
	public bool isContinueQuest; // 연속 출석 업적
	/// <summary>
	/// Test mode: Init wipes all PlayerPrefs through TestReset, StartBattle skips the connection
	/// check, and ScheduleNotification adds pushes at 5, 10 and 15 seconds.
	/// </summary>
	public bool isTest = false;
	public Texture2D saveScreenshot;

	public UnicornManager adManager;

	LoadState _loadState = LoadState.INIT;
	/// <summary>
	/// Assigning any value, even the current one, runs that state's step at once: INIT loads tables
	/// and text, VERSION_CHECK and LOAD_ACHIEVE hand off to Protocol and GPGSManager, LOGIN picks
	/// the login path, and COMPLETE shows the loading screen and starts the battle one second
	/// later. Comparisons such as loadState &lt; LoadState.LOGIN and TestLogin's loadState + 1
	/// depend on the enum's numeric order.
	/// </summary>
	public LoadState loadState
	{
		get {return _loadState;}
		set
		{
			_loadState = value;
			
			switch(_loadState)
			{
			case LoadState.INIT:
				Init();
				break;
			case LoadState.VERSION_CHECK:
				Protocol.Instance.VersionCheck();
				break;
			case LoadState.LOGIN:
				Login();
				break;
			case LoadState.LOAD_ACHIEVE:
				GPGSManager.Instance.LoadAchievements();
				break;
			case LoadState.COMPLETE:
				UIManager.Instance.Loading(LoadingType.SCREEN);
				// Invoke looks the method up by name, so renaming StartBattle without changing
				// this string means the battle never starts, with no compile error.
				Invoke("StartBattle", 1);
				break;
			}

			// Each state change is mirrored on the title screen only while UIManager holds one.
			if(UIManager.Instance.title != null)
			{
				UIManager.Instance.title.SetState(_loadState);
			}
		}
	}

	#region "BGM"

	public AudioClip currentTownAudio;

	#endregion

	#region "Fairy Upgrade"

	public FairyColor[] fairyColors;			// 기본색깔

	#endregion
	
	#region "Game Balance Setting"

	public int[] equipSetBuff;
	public int[] skillUpgradeRequireGem;
	
	/// <summary>
	/// Rebuilt from crewBuffSetList by CheckPartyBuffs whenever slots change or player data is set;
	/// GetCrewStatData reads it to add party ATK, CRI and GOLD bonuses to each crew.
	/// </summary>
	public List<CrewBuffSet> partyBuffs = new List<CrewBuffSet>();	// 이 유저 덱의 활성화된 파티버프
	/// <summary>
	/// Percent attack bonus a crew gets in GetCrewStatData when its type counters the current
	/// monster's type; 50 adds half of the reinforced attack.
	/// </summary>
	public int crewTypeBuffAmount = 50; // 몬스터 상성 버프

	public int crewCardGem = 100; // 동료몬스터 조각가격
	public List<int> requireCrewCard = new List<int>();
	/// <summary>
	/// Coin price of each crew slot, indexed by playerData.openedCrewSlot in OpenSlot, so it needs
	/// one entry for every slot that can be opened.
	/// </summary>
	public List<int> crewSlotRequireCoin = new List<int>();
	
	public int totalStageSet = 4;

	public float feverMinAtkDefault = 1f;
	public float feverMaxAtkDefault = 1.5f;
	public float feverLevelIncrease = 0.05f;
	public int dailyRewardDiaMax = 50;

	public string firstItemPrice = string.Empty;
	
	#endregion

	#region "SettingPopup"
	
	[HideInInspector]
	public bool isBGM;
	[HideInInspector]
	public bool isEffect;
	
	public AudioClip defaultButtonSound;
	
	bool isStopBGM = false;
	
	#endregion

	#region "Local Manage"

	public Locale currentLocale;	// 언어
	
	/// <summary>
	/// Key to text for the current locale, rebuilt by TextLoad; GetText returns the key itself when
	/// an entry is missing.
	/// </summary>
	Dictionary<string, string> TEXT = new Dictionary<string, string>(); // 스크립트 제외한 모든 텍스트
	Dictionary<int, string> SCRIPT = new Dictionary<int, string>(); // 스크립트
	/// <summary>
	/// Filled lazily by GetTextTutorial on first use and cleared by SetLanguage, so the next lookup
	/// reloads it in the new locale.
	/// </summary>
	Dictionary<string, string> TEXT_Tutorial = new Dictionary<string, string>(); // 튜토리얼 대괄호

	#endregion

	#region "Danger Message"

	/// <summary>
	/// Hour at which the game day turns over. GetToday and GetWeekDay treat earlier hours as the
	/// previous day, and CheckResetDailyQuest resets dailies when the last connection is older than
	/// the latest such boundary; with 6, a session at 05:00 still counts as the previous day.
	/// </summary>
	public int resetDailyQuestHour = 6;
	
	#endregion
	
	#region "GameData"

	/// <summary>
	/// The model tables below are filled from Resources by LoadModelData during Init and read
	/// throughout; stageModel and monsterModel are keyed by the id stored in each row, and maxStage
	/// is the number of stage rows.
	/// </summary>
	[HideInInspector]
	public Dictionary<int, StageData> stageModel = new Dictionary<int, StageData>();
	[HideInInspector]
	public Dictionary<int, MonsterData> monsterModel = new Dictionary<int, MonsterData>();
	[HideInInspector]
	public List<LevelStatData> playerLevelStatList = new List<LevelStatData>();
	[HideInInspector]
	public Dictionary<int, List<SkillLevelStatData>> playerSkillModel = new Dictionary<int, List<SkillLevelStatData>>();
	[HideInInspector]
	public Dictionary<int, EquipmentData> equipmentModel = new Dictionary<int, EquipmentData>();
	[HideInInspector]
	public List<ShopItemData> shopItemModel = new List<ShopItemData>();
	/// <summary>
	/// Crew id to that crew's level rows; stats for level n come from row n-1, while UpgradeCrew
	/// and GetCrewNeedCoinLevelup take the cost of going past level n from row n.
	/// </summary>
	[HideInInspector]
	public Dictionary<int, List<LevelStatData>> crewLevelStatModel = new Dictionary<int, List<LevelStatData>>();
	[HideInInspector]
	public List<CrewBuffSet> crewBuffSetList = new List<CrewBuffSet>();
	
	/// <summary>
	/// Read by GetRecallBonusBadge, which stops at the first row whose stage is above the target,
	/// so the rows must be in ascending stage order.
	/// </summary>
	public List<RecallBonus> recallBonus;
	public List<StageClearBonus> stageClearBonus;
	/// <summary>
	/// Matched against the set id that GetPlayerEquipSetBonus and GetEquipSetBonus derive by
	/// dividing an item id by 100; the matched bonus also shortens BattleManager.crewSkillDelay.
	/// </summary>
	public List<EquipmentSetBonus> equipmentSetBonus;
	[HideInInspector]
	public List<MineData> mineModel = new List<MineData>();

	/// <summary>
	/// GetGemRewardData adds the rates in order and picks the first row whose running total exceeds
	/// a roll from 0 to 99, so the rates act as percentages; a roll past their total leaves the
	/// amount at its default.
	/// </summary>
	public ChestRewardRate[] gemRate;
	/// <summary>
	/// Each entry is active for hours in the range from startHour up to but not including overHour;
	/// GetTimeBuff takes the first entry whose window contains the current hour, and
	/// ScheduleNotification schedules a push for each entry's next start.
	/// </summary>
	public GameTimeBuffData[] timeBuffs;
	/// <summary>
	/// Null when no window covers the hour; set by UpdateCurrentTimeBuff and applied in
	/// GetPlayerStatData and GetCrewStatData.
	/// </summary>
	public GameTimeBuffData currentTimeBuff;

	/// <summary>
	/// overLimitWeekData picks the monster for a level and weekday; overLimitRewardData is indexed
	/// by level, and its reward list by stage number minus one.
	/// </summary>
	public OverLimitWeekData[] overLimitWeekData;
	public OverLimitRewardData[] overLimitRewardData;
	
	#endregion

	#region "Connect Check"

	/// <summary>
	/// Set the first time CheckResetDailyQuest runs, so SetPlayerData does not repeat the check
	/// when data arrives after the clock.
	/// </summary>
	bool isCheckRestDailyQuest = false;
	
	#endregion

	#region "Local Data"

	[HideInInspector]
	public int maxStage;
	
	public VipBenefitsData[] vipBenefitsModel;
	
	/// <summary>
	/// RewardShopItem(string) compares a purchased sku with veniceNormalData.id; any other sku gets
	/// the special draw.
	/// </summary>
	public ShopItemData veniceNormalData;
	public ShopItemData veniceSpecialData;
	
    /// <summary>
    /// Purchases that complete before playerData exists are parked here by the two RewardShopItem
    /// overloads and granted, with a message each, near the end of SetPlayerData.
    /// </summary>
    List<string> waitSKU = new List<string>();
	List<ShopItemData> waitShopItem = new List<ShopItemData>();

	public bool isFirstPurchase;

	public int CurrentClearMemory;
	#endregion

	#region "Crew Data"

	public int crewSummonRequireCard = 25; // 몬스터 소환에 필요한 동료몬스터 조각
	public int crewReinforceRequireCard = 100; // 몬스터 진화에 필요한 동료동료몬스터 조각
	
	public ulong reinforceAtk = 40;	// 동료몬스터 진화할때 주어지는 공격력
	
	/// <summary>
	/// Badge cost for each reinforce count; GetCrewReinforRequireBadge grows the last entry by 20
	/// percent per step beyond the list.
	/// </summary>
	public List<int> crewReinforceRequireBadge;

	/// <summary>
	/// Written by OpenAddCrewPopup and read by SetCurrentCrew, so the slot must be chosen through
	/// OpenAddCrewPopup before a crew is placed.
	/// </summary>
	int currentOpenSlot;
	
	#endregion

	#region "Data Ref"
	
	public UserData PlayerData{get{return playerData;}}
	
	#endregion
	
	//	인앱 구매 목록 저장
	public List<string> purchasedItems = new List<string>();
	
	//	게임에 참여한 시간
	long gameStartTime;
	
	// 게임 플레이어 기본 데이터
	public string PlayerId;
	
	/// <summary>
	/// Null until SetPlayerData runs; most methods dereference it without a check, so they must not
	/// run before player data is loaded.
	/// </summary>
	UserData playerData;

	/// <summary>
	/// When true at a later SetCurrentTime call in the COMPLETE state, that call grants 30 gems,
	/// shows the reward and clears the flag.
	/// </summary>
	public bool isWaitShare;	// 공유 대기
	
	public StageData currentStage;	// 이 스테이지가 끝난 후

	bool isBuffedPotion = false;
	
	#region "Awake"

	/// <summary>
	/// Settings defaults are written before isBGM and isEffect are read from them, and loadState is
	/// assigned last so Init runs only after everything here is prepared.
	/// </summary>
	void Awake()
	{
		// Keeps the device display awake for the whole session.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		GPGSManager.Instance.Init();

		// Indices are collected first and removed from the highest down, so each removal leaves
		// the lower indices still pointing at their items; for matches at 1 and 4, removing 4
		// first keeps 1 valid. The inner break keeps an item from being listed twice when several
		// of its package rewards are auto scrolls.
		if(IsPremium)
		{
			List<int> eraseShopItem = new List<int>();
			
			for (int i = 0; i < shopItemModel.Count; i++) 
			{
				if(shopItemModel[i].rewardType == RewardType.AUTO_SCROLL)
				{
					eraseShopItem.Add(i);
				}
				else
				{
					for (int k = 0; k < shopItemModel[i].packageRewards.Count; k++) 
					{
						if(shopItemModel[i].packageRewards[k].type == RewardType.AUTO_SCROLL)
						{
							eraseShopItem.Add(i);
							break;
						}
					}
				}
			}
			
			for (int i = eraseShopItem.Count-1; i >= 0; i--) 
			{
				shopItemModel.RemoveAt(eraseShopItem[i]);
			}
		}

		// On first run each setting, including the boss entry flag, starts enabled as 1; existing
		// choices are left as they are.
		if(!PlayerPrefs.HasKey("SettingBGM"))
		{
			PlayerPrefs.SetInt("SettingBGM", 1);
		}

		if(!PlayerPrefs.HasKey("SettingEffect"))
		{
			PlayerPrefs.SetInt("SettingEffect", 1);
		}

		if(!PlayerPrefs.HasKey("SettingPush"))
		{
			PlayerPrefs.SetInt("SettingPush", 1);
		}
		if(!PlayerPrefs.HasKey("SettingPushCoin"))
		{
			PlayerPrefs.SetInt("SettingPushCoin", 1);
		}
		if(!PlayerPrefs.HasKey("SettingPushBuff"))
		{
			PlayerPrefs.SetInt("SettingPushBuff", 1);
		}
		if(!PlayerPrefs.HasKey("BossEnter"))
		{
			PlayerPrefs.SetInt("BossEnter", 1);
		}
		
		// Keeps this object, and with it playerData and the running clock, alive when StartBattle
		// loads the next scene.
		DontDestroyOnLoad(gameObject);

		isBGM = PlayerPrefs.GetInt("SettingBGM") == 1;
		isEffect = PlayerPrefs.GetInt("SettingEffect") == 1;
		
		// Going through the setter runs Init.
		loadState = LoadState.INIT;
	}

	// 로그 를 위해 수정
	public static void Log(object obj)
	{
        // Writes only in development builds; obj must not be null, since ToString is called on it.
        if(Debug.isDebugBuild)
		    Debug.Log(obj.ToString());
	}

	#endregion


	#region "Others"
	
	/// <summary>
	///	트랜스폼의 자식 전부 지우기
	/// </summary>
	/// <param name="tr">Tr.</param>
	public void RemoveChild(Transform tr)
	{
		// 자식 게임오브젝트가 있을 경우
		if(tr.childCount > 0)
		{
			// 모든 자식 게임오브젝트를 전부 초기화
			for(int i = tr.childCount-1; i >= 0; i--)
			{
				// Children are destroyed from the last index down because DestroyImmediate
				// detaches each child at once and would shift the indices of a forward loop.
				DestroyImmediate(tr.GetChild(i).gameObject);
			}
		}
		
	}

	/// <summary>
	/// Returns the color of the first entry with a matching type, or white when none matches.
	/// </summary>
	public Color GetFairyColor(LaboratoryType type)
	{
		for(int i = 0; i < fairyColors.Length; i++)
		{
			if(fairyColors[i].type == type)
			{
				return fairyColors[i].color;
			}
		}
		
		return Color.white;
	}
	
	public float GetFairyTime(LaboratoryType type)
	{

		return 0;
	}
	
	public float GetFeverMinAtk()
	{
		return feverMinAtkDefault;
		
	}
	
	public float GetFeverMaxAtk()
	{
		return feverMaxAtkDefault;
	}

	/// <summary>
	/// RateNever holds either the word never or a Unix-seconds timestamp; the prompt may show when
	/// the key is absent or more than a week has passed since that timestamp. Any other stored text
	/// makes long.Parse throw.
	/// </summary>
	public bool CheckRate()
	{
		if(!PlayerPrefs.HasKey("RateNever"))
		{
			return true;
		}

		string s = PlayerPrefs.GetString("RateNever");
		if(s == "never")
		{
			return false;
		}

		long t = long.Parse(s);
		return GetCurrentTime()-t > 604800; // 1 week
	}
	
	#endregion
	
	#region "Fairy"

	public void UpgradeFairy(LaboratoryType type)
	{
	}

	public void ChargeCard(int id)
	{
		ChargeCard(id, 1);
	}

	/// <summary>
	/// crewData is keyed by the crew id as a string. An existing entry gains num cards; otherwise a
	/// new CrewInfo is stored with only id and cards set, so a crew's cards can exist before
	/// SummonCrew gives it a grade. Without player data the call does nothing.
	/// </summary>
	public void ChargeCard(int id, int num)
	{
		if(playerData == null)
		{
			return;
		}
		
		if(playerData.crewData.ContainsKey(id.ToString()))
		{
			playerData.crewData[id.ToString()].cards += num;
		}else{

			CrewInfo info = new CrewInfo();
			info.id = id;
			info.cards = num;
			playerData.crewData.Add(id.ToString(), info);
		}
		
		MainManager.Instance.currentMainPage.UpdatePage();
	}
	
	#endregion

	#region "Crew"

	/// <summary>
	/// Throws when id has no monster row, since the dictionary indexer is used directly.
	/// </summary>
	public string GetMonsterPath(int id)
	{
		return string.Format(monsterPathString, monsterModel[id].name);
	}
	
	/// <summary>
	/// Resolves a stage id to its monster through the stage's object_id; HP and drop rate come from
	/// the stage row, and name, description, path and type from the monster row. Returns null for
	/// an unknown stage.
	/// </summary>
	public MonsterInfo GetMonsterInfo(int stageId)
	{
		if(!stageModel.ContainsKey(stageId))
		{
			return null;
		}

		StageData data = stageModel[stageId];
		MonsterInfo info = new MonsterInfo();
		info.id = data.object_id;
		info.stageId = stageId;

		string gradeChar = "b";
		
		info.name = string.Format(crewNameString, monsterModel[info.id].name, gradeChar);
		info.desc = string.Format(crewDescString, monsterModel[info.id].name);
		info.path = string.Format(monsterPathString, monsterModel[info.id].name);
		
		info.totalHp = data.hp;
		info.drop = data.drop_rate;
		info.type = (CrewType)monsterModel[info.id].type;
		return info;
	}
	
	/// <summary>
	/// Relies on currentOverLimitLevel having been set by GetOverLimitProgressData. Unlike
	/// GetMonsterInfo, the monster is the objId passed in, while HP and drop rate come from the
	/// composite stage row.
	/// </summary>
	public MonsterInfo GetMonsterInfoOverLimit(int stageId, int objId)
	{
		// Over-limit stage ids are the level times 100 plus the stage times 10. For example,
		// level 2, stage 3 gives 230.
		stageId = (currentOverLimitLevel * 100) + (stageId * 10);

		if(!stageModel.ContainsKey(stageId))
		{
			return null;
		}
		
		StageData data = stageModel[stageId];
		MonsterInfo info = new MonsterInfo();
		info.id = objId;
		info.stageId = stageId;
		
		string gradeChar = "b";
		
		info.name = string.Format(crewNameString, monsterModel[objId].name, gradeChar);
		info.desc = string.Format(crewDescString, monsterModel[objId].name);
		info.path = string.Format(monsterPathString, monsterModel[objId].name);
		
		info.totalHp = data.hp;
		info.drop = data.drop_rate;
		info.type = (CrewType)monsterModel[objId].type;
		return info;
	}

	/// <summary>
	/// Sums the fully buffed attack of each slotted crew; a slot value of 0 or less means the slot
	/// is empty.
	/// </summary>
	public ulong GetCrewTotalAtk()
	{
		ulong total = 0;
		foreach(KeyValuePair<string, int> data in playerData.crewSlot)
		{
			if(data.Value > 0)
			{
				CrewData crew = GetCrewData(data.Value);
				total += GetCrewStatData(crew.id, crew.level).atk;
			}
		}
		
		return total;
	}
	
	/// <summary>
	/// Base figure for GetWaitRewardCoin: each slotted crew contributes its unbuffed attack times
	/// its coin factor, truncated, so attack 200 with coin 1.5 adds 300.
	/// </summary>
	ulong GetCrewTotalCoin()
	{
		ulong total = 0;
		
		foreach(KeyValuePair<string, int> data in playerData.crewSlot)
		{
			if(data.Value > 0)
			{
				CrewData crew = GetCrewData(data.Value);
				LevelStatData stat = GetCrewDefaultStatData(crew.id, crew.level);
				total += (ulong)(stat.atk * stat.coin);
			}
		}
		
		return total;
	}
	
	#endregion
	
	#region "Player"

	public bool UpgradePlayerLevel()
	{
		return UpgradePlayerLevel(1);
	}

	/// <summary>
	/// The price is the cost stored on each level being left: going from level 3 up 2 sums rows 2
	/// and 3 of playerLevelStatList. Nothing changes unless UseCoin succeeds, and after the level
	/// rises the page, battle stats, both level quests and the save follow in that order.
	/// </summary>
	public bool UpgradePlayerLevel(int up)
	{
		ulong gold = 0;
		for(int i = playerData.level; i < playerData.level+up; i++)
		{
			gold += playerLevelStatList[i-1].cost;
		}
		
		// 골드 차감
		if(UseCoin(gold))
		{
			// 차감 성공시 업그레이드
			playerData.level += up;
			
			MainManager.Instance.currentMainPage.UpdatePage();
			BattleManager.Instance.SetPlayerStat();
			UpdateQuest(QuestType.PLAYER_LEVELUP, up, 0);
			UpdateQuest(QuestType.PLAYER_LEVEL, playerData.level, 0);
			SavePlayerData();
			return true;
		}

		return false;
	}
	
	#endregion

	#region "Crew Update"

	public bool UpgradeCrew(CrewData data)
	{
		return UpgradeCrew(data, 1);
	}

	/// <summary>
	/// Sums rows data.level through data.level+up-1 of the crew's table, the rows of the levels
	/// being reached. The saved CrewInfo is updated rather than data, because GetCrewData builds a
	/// new object on each call; the level quest then reports the new saved level.
	/// </summary>
	public bool UpgradeCrew(CrewData data, int up)
	{
		ulong gold = 0;
		for(int i = data.level; i < data.level+up; i++)
		{
			gold += crewLevelStatModel[data.id][i].cost;
		}
		
		if(UseCoin(gold))
		{
			playerData.crewData[data.id.ToString()].level += up;
			
			MainManager.Instance.currentMainPage.UpdatePage();
			BattleManager.Instance.SetCrewStat(data.id, GetCrewStatData(data.id));
			UpdateQuest(QuestType.CREW_LEVELUP, up, 0);
			UpdateQuest(QuestType.CREW_LEVEL, playerData.crewData[data.id.ToString()].level, data.id);
			SavePlayerData();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Card count and the level 1 coin cost are both checked before anything is deducted, so a
	/// failed summon leaves cards and coin untouched. The crew is then set to grade 1 and level 1,
	/// and COLLECT_CREW receives the count of crews with a grade above zero, which includes the new
	/// one.
	/// </summary>
	public bool SummonCrew(CrewData data)
	{
		if(data.currentCards < crewSummonRequireCard)
		{
			UIManager.Instance.OpenMessage(string.Format(GetText("not_enough_card_summon"), GetText(data.name)));
			return false;
		}
		
		ulong cost = GetCrewStatData(data.id, 1).cost;

		if(cost > playerData.coin)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_coin"));
			return false;
		}
		
		// Passing the card check means the saved entry exists, since GetCrewData reports zero
		// cards for a crew without one. UseCoin's result is not needed because the coin check has
		// already passed.
		playerData.crewData[data.id.ToString()].cards -= crewSummonRequireCard;
		UseCoin(cost);

		if(playerData.crewData.ContainsKey(data.id.ToString()))
		{
			playerData.crewData[data.id.ToString()].grade = 1;
			playerData.crewData[data.id.ToString()].level = 1;
		}else{
			
			CrewInfo info = new CrewInfo();
			info.grade = 1;
			info.level = 1;
			info.id = data.id;
			playerData.crewData.Add(data.id.ToString(), info);
		}

		// 동료몬스터를 모음
		int collectCrewCount = 0;
		
		foreach(KeyValuePair<string, CrewInfo> info in playerData.crewData)
		{
			if(info.Value.grade > 0)
			{
				collectCrewCount++;
			}
		}

		UpdateQuest(QuestType.COLLECT_CREW, collectCrewCount, data.id);

		MainManager.Instance.currentMainPage.UpdatePage();
		SavePlayerData();
		return true;
	}

	/// <summary>
	/// Cards, the flat coin price and the badge price for the current reinforce count are all
	/// checked before anything is deducted. Each evolution raises reinforce by one, which
	/// GetCrewStatData turns into 10 percent more base attack plus 10 flat per point.
	/// </summary>
	public bool EvolveCrew(CrewData data)
	{
		int needVal = crewReinforceRequireCard;
		if(data.currentCards < needVal)
		{
			UIManager.Instance.OpenMessage(string.Format(GetText("not_enough_card_summon"), GetText(data.name)));
			return false;
		}
		
		ulong cost = crewReinforceRequireCoin;

		if(cost > playerData.coin)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_coin"));
			return false;
		}
		
		// Price of going from the current reinforce count to the next.
		int badge = GetCrewReinforRequireBadge(data.reinforce);
		
		if(badge > playerData.badge)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_badge"));
			return false;
		}
		
		// Comes after all three checks, so a refusal leaves each currency as it was.
		playerData.crewData[data.id.ToString()].cards -= needVal;

		UseCoin(cost);
		UseBadge(badge);
		
		if(playerData.crewData.ContainsKey(data.id.ToString()))
		{
			playerData.crewData[data.id.ToString()].reinforce++;
		}else{

			CrewInfo info = new CrewInfo();
			info.grade = 1;
			info.reinforce = 1;
			info.id = data.id;
			playerData.crewData.Add(data.id.ToString(), info);
		}

		UpdateQuest(QuestType.CREW_REINFORCE, 1, data.id);
		MainManager.Instance.currentMainPage.UpdatePage();
		SavePlayerData();
		return true;
	}

	public string GetCrewName(int id, CrewGrade grade)
	{
		return string.Format(crewNameString, monsterModel[id].name, "b");
	}
	
	/// <summary>
	/// Rebuilds partyBuffs from scratch: a set is active only when each of its crew ids sits in
	/// some slot. Each active set also reports a PARTY quest with the set id as target.
	/// </summary>
	void CheckPartyBuffs()
	{
		partyBuffs.Clear();
		
		for(int i = 0; i < crewBuffSetList.Count; i++)
		{
			// 활성화여부
			bool isActive = true;
			for(int k = 0; k < crewBuffSetList[i].crew.Count; k++)
			{
				if(!playerData.crewSlot.ContainsValue(crewBuffSetList[i].crew[k]))
				{
					isActive = false;
					break;
				}
			}

			if(isActive)
			{
				// 세트 완료 업적
				UpdateQuest(QuestType.PARTY, 0, crewBuffSetList[i].id);
				partyBuffs.Add(crewBuffSetList[i]);
			}
		}
	}

	/// <summary>
	/// Builds a fresh view of a crew from the monster model and the saved CrewInfo. A crew the
	/// player has never received gets grade 0, zero cards, level 1 and reinforce 0, so callers can
	/// display unowned crews without checking the save.
	/// </summary>
	public CrewData GetCrewData(int id)
	{
		CrewData data = new CrewData();
		data.id = id;
		CrewInfo info = (playerData.crewData.ContainsKey(id.ToString()) ? playerData.crewData[id.ToString()] : null);

		// Grade 0 and any grade without a case below keep letter a.
		CrewGrade grade = (CrewGrade)(info == null ? 0 : info.grade);
		string gradeChar = "a";
		switch (grade) {
		case CrewGrade.BLUE:
			gradeChar = "b";
			break;
		case CrewGrade.ORANGE:
			gradeChar = "c";
			break;
		case CrewGrade.RED:
			gradeChar = "d";
			break;
		case CrewGrade.PURPLE:
			gradeChar = "e";
			break;
		}

		data.name = GetCrewName(data.id, grade);
		data.desc = string.Format(crewDescString, monsterModel[id].name);
		data.path = string.Format(crewPathString, monsterModel[id].name);
		data.iconPath = string.Format(crewIconPathString, monsterModel[id].name);
		data.summonComment = string.Format(crewSummonString, monsterModel[id].name);
		data.recallComment = string.Format(crewRecallString, monsterModel[id].name);
		data.grade = grade;
		data.type = (CrewType)monsterModel[id].type;
		data.currentCards = info != null ? info.cards : 0;
		data.memory = new string[6];
		// A saved level of 0 is shown as level 1.
		data.level = (info == null || info.level == 0) ? 1 : info.level;
		data.reinforce = info == null ? 0 : info.reinforce;

		// The sixth line uses the recall key. If any key is missing from TEXT, memory becomes null
		// rather than a partly filled array, so callers must handle null.
		for (int m = 0; m < 6; m++) {
			string key = (m == 5) ? string.Format (crewRecallString, monsterModel[id].name) : string.Format (crewMemoryString, monsterModel[id].name, gradeChar);
			if (!TEXT.ContainsKey (key)) {
				data.memory = null;
				break;
			}
			data.memory [m] = TEXT [key];
		}

		return data;
	}

	#endregion
	
	#region "Skill"

	/// <summary>
	/// One entry per skill id 1 to 4; an entry is null for a skill the player has not learned or
	/// holds at level 0.
	/// </summary>
	public SkillLevelStatData[] GetPlayerSkillStatData()
	{
		SkillLevelStatData[] stats = new SkillLevelStatData[4];
		for (int i = 0; i < stats.Length; i++) 
		{
			stats[i] = GetPlayerSkillStatData(i+1);
		}
		
		return stats;
	}
	
	/// <summary>
	/// Older saves store only a level per skill in playerData.skill; on first access that level is
	/// copied into a new SkillInfo with no upgrades, and later reads use skillInfo.
	/// </summary>
	public SkillLevelStatData GetPlayerSkillStatData(int skillId)
	{
		if(playerData.skill.ContainsKey(skillId.ToString()) && !playerData.skillInfo.ContainsKey(skillId.ToString()))
		{
			SkillInfo info = new SkillInfo();
			info.id = skillId;
			info.level = playerData.skill[skillId.ToString()];
			info.atk = 0;
			info.cool = 0;
			playerData.skillInfo.Add(skillId.ToString(), info);
		}
		
		
		if(playerData.skillInfo.ContainsKey(skillId.ToString()))
		{
			SkillInfo info = playerData.skillInfo[skillId.ToString()];
			if(info.level == 0)
				return null;
			
			SkillLevelStatData stat = playerSkillModel[skillId][info.level-1];
			SkillLevelStatData data = new SkillLevelStatData();
			data.level = stat.level;
			data.atk = stat.atk;
			data.coin = stat.coin;
			data.cri = stat.cri;
			data.cool = stat.cool;

			// Attack upgrades compound with growing steps: step i adds (i+1) times 10 percent of
			// the running value, so base 100 with two upgrades gives 110 and then 132. Cooldown
			// upgrades each remove 10 percent, truncated: 30 becomes 27 and then 25.
			for (int i = 0; i < info.atk; i++) 
			{
				data.atk += (ulong)(data.atk * ((i+1) * 0.1f));
			}

			for (int i = 0; i < info.cool; i++) 
			{
				data.cool = data.cool - (int)(data.cool * 0.1f);
			}

			return data;
		}

		return null;
	}

	/// <summary>
	/// Returns the stats of the level above the current one with the same upgrade adjustments, plus
	/// the cost and required level that LevelUpSkill uses; null at the top of the table.
	/// </summary>
	public SkillLevelStatData GetPlayerNextSkillStatData(int skillId)
	{
		if(playerData.skill.ContainsKey(skillId.ToString()) && !playerData.skillInfo.ContainsKey(skillId.ToString()))
		{
			SkillInfo info = new SkillInfo();
			info.id = skillId;
			info.level = playerData.skill[skillId.ToString()];
			info.atk = 0;
			info.cool = 0;
			playerData.skillInfo.Add(skillId.ToString(), info);
		}
		
		
		if(playerData.skillInfo.ContainsKey(skillId.ToString()))
		{
			// The row index equals the current level because rows are stored from level 1 at index
			// 0.
			if(playerSkillModel[skillId].Count > playerData.skillInfo[skillId.ToString()].level)
			{
				SkillInfo info = playerData.skillInfo[skillId.ToString()];

				SkillLevelStatData stat = playerSkillModel[skillId][playerData.skillInfo[skillId.ToString()].level];
				SkillLevelStatData data = new SkillLevelStatData();
				data.level = stat.level;
				data.atk = stat.atk;
				data.coin = stat.coin;
				data.cri = stat.cri;
				data.cool = stat.cool;
				data.cost = stat.cost;
				data.require_level = stat.require_level;

				for (int i = 0; i < info.atk; i++) 
				{
					data.atk += (ulong)(data.atk * ((i+1) * 0.1f));
				}
				
				for (int i = 0; i < info.cool; i++) 
				{
					data.cool = data.cool - (int)(data.cool * 0.1f);
				}
				
				return data;
			}
			
			return null;
		}else{
			// No record means the level 1 preview.
			SkillLevelStatData stat = playerSkillModel[skillId][0];
			SkillLevelStatData data = new SkillLevelStatData();
			data.atk = stat.atk;
			data.coin = stat.coin;
			data.cri = stat.cri;
			data.cost = stat.cost;
			data.require_level =stat.require_level;
			return data;
		}
	}

	/// <summary>
	/// Returns the live SkillInfo, migrating it from the legacy skill dictionary when only that
	/// holds the skill, or null when neither has it.
	/// </summary>
	public SkillInfo GetPlayerSkillInfo(int skillId)
	{
		if(playerData.skillInfo.ContainsKey(skillId.ToString()))
		{
			
			return playerData.skillInfo[skillId.ToString()];
		}else{
			if(playerData.skill.ContainsKey(skillId.ToString()))
			{
				SkillInfo info = new SkillInfo();
				info.id = skillId;
				info.level = playerData.skill[skillId.ToString()];
				info.atk = 0;
				info.cool = 0;
				playerData.skillInfo.Add(skillId.ToString(), info);
				
				return playerData.skillInfo[skillId.ToString()];
			}
		}

		return null;
	}

	/// <summary>
	/// The next row drives both the price and the new level, so a skill at the top of its table
	/// returns false before any coin is spent.
	/// </summary>
	public bool LevelUpSkill(int skillId)
	{
		SkillLevelStatData stat = GetPlayerNextSkillStatData(skillId);
		if(stat == null)
			return false;
		
		if(!UseCoin(stat.cost))
		{
			return false;
		}
		
		// A skill with no record at all is created at level 1, matching the row 0 preview that
		// priced it.
		SkillInfo info = GetPlayerSkillInfo(skillId);
		if(info == null)
		{
			info = new SkillInfo();
			info.id = skillId;
			info.level = 1;
			playerData.skillInfo.Add(skillId.ToString(), info);
		}
		else
		{
			info.level = stat.level;
		}
		BattleManager.Instance.UpdatePlayerSkill();

		UpdateQuest(QuestType.SKILL_LEVELUP, 1, skillId);
		SavePlayerData();
		return true;
	}

	/// <summary>
	/// The n-th attack upgrade costs skillUpgradeRequireGem[n], so the array length is the upgrade
	/// limit. A new SkillInfo created here has only its id set. CoolUpSkill follows the same
	/// pattern with its own counter but shares this price table.
	/// </summary>
	public bool AtkUpSkill(int skillId)
	{
		SkillInfo info = GetPlayerSkillInfo(skillId);
		if(info == null)
		{
			info = new SkillInfo();
			info.id = skillId;
			playerData.skillInfo.Add(skillId.ToString(), info);
		}
		
		if(info.atk >= skillUpgradeRequireGem.Length)
		{
			return false;
		}

		int gemCost = skillUpgradeRequireGem[info.atk];
		if(!UseGem(gemCost))
		{
			return false;
		}

		info.atk++;
		BattleManager.Instance.UpdatePlayerSkill();
		SavePlayerData();
		return true;
	}

	public bool CoolUpSkill(int skillId)
	{
		SkillInfo info = GetPlayerSkillInfo(skillId);
		if(info == null)
		{
			info = new SkillInfo();
			info.id = skillId;
			playerData.skillInfo.Add(skillId.ToString(), info);
		}
		
		if(info.cool >= skillUpgradeRequireGem.Length)
		{
			return false;
		}
		
		int gemCost = skillUpgradeRequireGem[info.cool];
		if(!UseGem(gemCost))
		{
			return false;
		}
		
		info.cool++;
		BattleManager.Instance.UpdatePlayerSkill();
		SavePlayerData();
		return true;
	}
	
	#endregion

	#region "Equipment"

	/// <summary>
	/// Pairs of slot name and item id; each equipped item's attack, critical and coin values are
	/// summed from equipmentModel.
	/// </summary>
	public LevelStatData GetPlayerEquipStat()
	{
		LevelStatData stat = new LevelStatData();

		foreach(KeyValuePair<string, int> equip in playerData.currentEquipment)
		{
			stat.atk += equipmentModel[equip.Value].attack;
			stat.cri += equipmentModel[equip.Value].critical;
			stat.coin += equipmentModel[equip.Value].coin;
		}

		return stat;
	}

	/// <summary>
	/// Same sum for items passed in, so equipment can be compared before it is worn.
	/// </summary>
	public LevelStatData GetEquipStatData(Dictionary<EquipmentType, EquipmentData> equips)
	{
		LevelStatData stat = new LevelStatData();
		
		foreach(KeyValuePair<EquipmentType, EquipmentData> equip in equips)
		{
			stat.atk += equipmentModel[equip.Value.id].attack;
			stat.cri += equipmentModel[equip.Value.id].critical;
			stat.coin += equipmentModel[equip.Value.id].coin;
		}
		
		return stat;
	}

	public string GetEquipSetName(int id)
	{
		return GetText(string.Format(equipSetName, id));
	}

	public string GetEquipSetDesc(int id)
	{
		return GetText(string.Format(equipmentSetDesc, id));
	}

	public string GetEquipName(int id)
	{
		return GetText(string.Format(equipNameStr, id));
	}

	public void EquipEquipment(EquipmentData data)
	{
		// The slot key is the EquipmentType name, the same key SetPlayerData uses when it rebuilds
		// currentEquipment.
		playerData.currentEquipment[data.equipType.ToString()] = data.id;
		
		BattleManager.Instance.InitPlayerCharacter();
	}
	
	/// <summary>
	/// Returns false for an item already owned or when the chosen currency is short; an unknown
	/// sale type also ends as false because isCharge stays unset. Cost is stored as one number and
	/// cast to int for badge and gem prices.
	/// </summary>
	public bool BuyEquip(EquipmentData data)
	{
		if(!playerData.hasEquip.Contains(data.id))
		{
			bool isCharge = false;
			switch ((EquipmentSaleType)data.saleType) {
			case EquipmentSaleType.COIN:
				isCharge = UseCoin(data.cost);
				break;
			case EquipmentSaleType.BADGE:
				isCharge = UseBadge((int)data.cost);
				break;
			case EquipmentSaleType.GEM:
				isCharge = UseGem((int)data.cost);
				break;
			default:
				break;
			}
			
			if(!isCharge)
			{
				return false;
			}
			
			playerData.hasEquip.Add(data.id);
			UpdateQuest(QuestType.BUY_EQUIP, 0, data.id);
			SavePlayerData();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Item ids encode their set in the hundreds: 301 to 306 belong to set 3. The bonus applies
	/// only when each equipped item shares one set id that has a row in equipmentSetBonus; mixing
	/// 301 with 402 returns null, as does an empty loadout.
	/// </summary>
	public EquipmentSetBonus GetPlayerEquipSetBonus()
	{
		int targetId = 0;
		foreach(KeyValuePair<string, int> equip in playerData.currentEquipment)
		{
			if(targetId == 0)
			{
				targetId = equip.Value / 100;	// 세자리 id일 때만 계산함
			}else{
				if(targetId != equip.Value / 100)
				{
					return null;
				}
			}
		}
		
		if(targetId > 0)
		{
			for(int i = 0; i < equipmentSetBonus.Count; i++)
			{
				if(targetId == equipmentSetBonus[i].id)
				{
					return equipmentSetBonus[i];
				}
			}
		}

		return null;
	}
	
	/// <summary>
	/// Same rule applied to items passed in instead of the worn ones.
	/// </summary>
	public EquipmentSetBonus GetEquipSetBonus(Dictionary<EquipmentType, EquipmentData> equips)
	{
		int targetId = 0;
		foreach(KeyValuePair<EquipmentType, EquipmentData> equip in equips)
		{
			if(targetId == 0)
			{
				targetId = equip.Value.id / 100;	// 세자리 id일 때만 계산함
			}else{
				if(targetId != equip.Value.id / 100)
				{
					return null;
				}
			}
		}
		
		if(targetId > 0)
		{
			for(int i = 0; i < equipmentSetBonus.Count; i++)
			{
				if(targetId == equipmentSetBonus[i].id)
				{
					return equipmentSetBonus[i];
				}
			}
		}
		
		return null;
	}
	
	#endregion

	public EquipmentSetBuff GetCurrentCharacterEquipSetBuff()
	{
		return null;
	}

	public StatData GetCurrentCharacterEquipStat()
	{
		StatData stat = new StatData();
		return stat;
	}

	/// <summary>
	/// Combines the level row, equipment, the time buff and a running potion. As a side effect it
	/// sets BattleManager.crewSkillDelay from the set bonus, so a buff of 20 gives 0.8 and no set
	/// gives 1.
	/// </summary>
	public LevelStatData GetPlayerStatData()
	{
		LevelStatData playerStat = new LevelStatData();
		playerStat.atk = playerLevelStatList[playerData.level-1].atk;
		playerStat.level = playerLevelStatList[playerData.level-1].level;
		playerStat.coin = playerLevelStatList[playerData.level-1].coin;
		playerStat.cost = playerLevelStatList[playerData.level-1].cost;
		playerStat.cri = playerLevelStatList[playerData.level-1].cri;

		LevelStatData equip = GetPlayerEquipStat();
		
		EquipmentSetBonus bonus = GetPlayerEquipSetBonus();
		if(bonus != null)
		{
			BattleManager.crewSkillDelay = 1f - (bonus.buff * 0.01f);
		}else{
			BattleManager.crewSkillDelay = 1f;
		}
		
		playerStat.atk += equip.atk;
		playerStat.coin += equip.coin;
		playerStat.cri += equip.cri;

		int atkBuffAmount = 0;
		
		// ATK time buffs and potion buffs are added as percentages and applied once to attack
		// after equipment; GOLD adds its percent to the coin factor as a fraction, so 30 adds 0.3.
		if(currentTimeBuff != null)
		{
			switch (currentTimeBuff.buffType) {
			case GameTimeBuffType.ATK:
				atkBuffAmount = currentTimeBuff.buffAmount;
				break;
			case GameTimeBuffType.GOLD:
				playerStat.coin += (currentTimeBuff.buffAmount * 0.01f);
				playerStat.coinBonus += currentTimeBuff.buffAmount;
				break;
			}
		}
		
		// 포션 버프
		if(playerData.potionUseTime + playerData.potionAmount > GetCurrentTime())
		{
			// The potion counts while its use time plus its duration in seconds is still ahead of
			// the clock.
			atkBuffAmount += playerData.potionBuff;
		}
		
		if(atkBuffAmount != 0)
		{
			// With attack 1000, a 20 percent time buff and a 30 percent potion, 50 percent is
			// added, giving 1500.
			ulong up = (ulong)((float)playerStat.atk * (atkBuffAmount * 0.01f));
			playerStat.atk += up;
			playerStat.atkBonus = atkBuffAmount;
		}

		return playerStat;
	}

	/// <summary>
	/// costs[0] is the price of one level, costs[1] the total for up to 10 levels and costs[2] for
	/// up to 50, each stopping at the end of the table, and maxUpgrade is the levels still
	/// available; at the last level everything stays zero. Prices use the current-level rows as
	/// UpgradePlayerLevel does: at level 5, costs[1] sums rows 4 through 13.
	/// </summary>
	public LevelupWindowData GetPlayerNeedCoinLevelup()
	{
		LevelupWindowData data = new LevelupWindowData();
		data.costs = new ulong[3];
		// 코인량, 차감정도, 반짝임정도
		if(playerLevelStatList.Count > playerData.level)
		{
			data.costs[0] = (playerLevelStatList[playerData.level-1].cost);
			data.maxUpgrade = playerLevelStatList.Count - playerData.level;
			for(int i = playerData.level; i < playerData.level + 50; i++)
			{
				if(playerLevelStatList.Count > i)
				{
					if(i < playerData.level + 10)
					{
						data.costs[1] += playerLevelStatList[i-1].cost;
					}

					data.costs[2] += playerLevelStatList[i-1].cost;
				}else{
					break;
				}
			}
		}
		
		return data;
	}
	
	/// <summary>
	/// Same three totals for a crew, but read from row level onward, matching the rows UpgradeCrew
	/// charges.
	/// </summary>
	public LevelupWindowData GetCrewNeedCoinLevelup(int id, int level)
	{
		LevelupWindowData data = new LevelupWindowData();
		data.costs = new ulong[3];
		// 코인량, 차감정도, 반짝임정도
		if(crewLevelStatModel[id].Count > level)
		{
			data.costs[0] = (crewLevelStatModel[id][level].cost);
			data.maxUpgrade = crewLevelStatModel[id].Count - level;
			for(int i = level; i < level + 50; i++)
			{
				if(crewLevelStatModel[id].Count > i)
				{
					if(i < level + 10)
					{
						data.costs[1] += crewLevelStatModel[id][i].cost;
					}
					
					data.costs[2] += crewLevelStatModel[id][i].cost;
				}else{
					break;
				}
			}
		}

		return data;
	}

	/// <summary>
	/// Returns the next level's stats with the price from the current row, the one
	/// UpgradePlayerLevel charges, or null at the last level. Each recall adds 5 percent of the
	/// next level's attack: three recalls add 15 percent.
	/// </summary>
	public LevelStatData GetPlayerNextStatData()
	{
		LevelStatData nextPlayerStat = null;
		if(playerLevelStatList.Count > playerData.level)
		{
			nextPlayerStat = new LevelStatData();
			nextPlayerStat.atk = playerLevelStatList[playerData.level].atk;
			nextPlayerStat.level = playerLevelStatList[playerData.level].level;
			nextPlayerStat.coin = playerLevelStatList[playerData.level].coin;
			nextPlayerStat.cost = playerLevelStatList[playerData.level-1].cost;
			nextPlayerStat.cri = playerLevelStatList[playerData.level].cri;
			
			if(playerData.recall > 0)
			{
				nextPlayerStat.atk += (ulong)(nextPlayerStat.atk * (playerData.recall * 0.05f));
			}
		}

		return nextPlayerStat;
	}

	public LevelStatData GetCrewStatData(int id, int level)
	{
		return GetCrewStatData(id, level, CrewType.NONE, CrewType.NONE);
	}
	
	/// <summary>
	/// Level 0 reads row 0 and a level past the table returns null. Base attack is first raised by
	/// reinforce, then by the sum of percent buffs: the CREW_ATK time buff, the type advantage
	/// against monsterType and party ATK sets. GOLD buffs add to the coin factor as a fraction, and
	/// party CRI sets add straight to critical.
	/// </summary>
	public LevelStatData GetCrewStatData(int id, int level, CrewType type, CrewType monsterType)
	{
		LevelStatData stat = null;
		if(level == 0){
			
			stat = new LevelStatData();
			stat.atk = crewLevelStatModel[id][0].atk;
			stat.level = crewLevelStatModel[id][0].level;
			stat.coin = crewLevelStatModel[id][0].coin;
			stat.cost = crewLevelStatModel[id][0].cost;
			stat.cri = crewLevelStatModel[id][0].cri;
		}else{

			if(crewLevelStatModel[id].Count > level-1)
			{
				stat = new LevelStatData();
				stat.atk = crewLevelStatModel[id][level-1].atk;
				stat.level = crewLevelStatModel[id][level-1].level;
				stat.coin = crewLevelStatModel[id][level-1].coin;
				stat.cost = crewLevelStatModel[id][level-1].cost;
				stat.cri = crewLevelStatModel[id][level-1].cri;
			}
		}
		
		if(stat != null)
		{
			ulong atk = stat.atk;

			// Reinforce r turns attack a into a plus a times 10 percent times r plus 10r: attack
			// 200 with reinforce 2 becomes 200 + 40 + 20 = 260.
			if(playerData.crewData.ContainsKey(id.ToString()) && playerData.crewData[id.ToString()].reinforce > 0)
			{
				atk = atk + (ulong)(atk * (playerData.crewData[id.ToString()].reinforce * 0.1f)) + ((ulong)playerData.crewData[id.ToString()].reinforce * 10);
				stat.atk = atk;
			}
			
			int buffAmount = 0;
			float coin = stat.coin;
			int coinBuffAmount = 0;
			
			if(currentTimeBuff != null)
			{
				switch (currentTimeBuff.buffType) {
				case GameTimeBuffType.CREW_ATK:
					buffAmount += currentTimeBuff.buffAmount;
					break;
				case GameTimeBuffType.GOLD:
					coinBuffAmount += currentTimeBuff.buffAmount;
					break;
				}
			}

			// 몬스터 특성버프
			if((monsterType == CrewType.MAGIC && type == CrewType.RANGE) ||
				(monsterType == CrewType.RANGE && type == CrewType.MELEE) ||
				(monsterType == CrewType.MELEE && type == CrewType.MAGIC))
			{
				// Crew type beats monster type in a cycle: RANGE against MAGIC, MELEE against
				// RANGE and MAGIC against MELEE. NONE, passed by the two-argument overload, cannot
				// match.
				buffAmount += crewTypeBuffAmount;
			}

			// 파티버프
			if(partyBuffs.Count > 0)
			{
				for(int i = 0; i < partyBuffs.Count; i++)
				{
					// Party buff values are fractions turned into whole percent: 0.15 becomes 15.
					int buff = Mathf.RoundToInt(partyBuffs[i].buff * 100);
					switch ((CrewBuffType)partyBuffs[i].buff_type) {
					case CrewBuffType.ATK:
						buffAmount += buff;
						break;
					case CrewBuffType.CRI:
						stat.criBonus += buff;
						stat.cri += partyBuffs[i].buff;
						break;
					case CrewBuffType.GOLD:
						coinBuffAmount += buff;
						break;
					}
				}
			}

			// All percent bonuses apply to the reinforced attack: 260 with 65 percent adds 169,
			// rounded, for 429.
			ulong plus = (ulong)Mathf.Round(atk * (buffAmount * 0.01f));
			stat.atk += plus;
			stat.atkBonus = buffAmount;
			stat.coinBonus = coinBuffAmount;
			stat.coin = coin + (coinBuffAmount * 0.01f);
		}
		
		return stat;
	}

	/// <summary>
	/// Same base row and reinforce bonus as GetCrewStatData but without any time, type or party
	/// buff, so idle income in GetCrewTotalCoin does not depend on the current battle.
	/// </summary>
	public LevelStatData GetCrewDefaultStatData(int id, int level)
	{
		LevelStatData stat = null;
		if(level == 0){
			
			stat = new LevelStatData();
			stat.atk = crewLevelStatModel[id][0].atk;
			stat.level = crewLevelStatModel[id][0].level;
			stat.coin = crewLevelStatModel[id][0].coin;
			stat.cost = crewLevelStatModel[id][0].cost;
			stat.cri = crewLevelStatModel[id][0].cri;
		}else{

			if(crewLevelStatModel[id].Count > level-1)
			{
				stat = new LevelStatData();
				stat.atk = crewLevelStatModel[id][level-1].atk;
				stat.level = crewLevelStatModel[id][level-1].level;
				stat.coin = crewLevelStatModel[id][level-1].coin;
				stat.cost = crewLevelStatModel[id][level-1].cost;
				stat.cri = crewLevelStatModel[id][level-1].cri;
			}
		}

		if(stat != null)
		{
			ulong atk = stat.atk;
			
			if(playerData.crewData.ContainsKey(id.ToString()) && playerData.crewData[id.ToString()].reinforce > 0)
			{
				atk = atk + (ulong)(atk * (playerData.crewData[id.ToString()].reinforce * 0.1f)) + ((ulong)playerData.crewData[id.ToString()].reinforce * 10);
				stat.atk = atk;
			}
		}
		
		return stat;
	}
	
	/// <summary>
	/// An owned crew is evaluated at its saved level, with type advantage only while a battle
	/// monster is present. An unowned crew gets the table's own row 0 object rather than a copy.
	/// </summary>
	public LevelStatData GetCrewStatData(int id)
	{
		if(playerData.crewData.ContainsKey(id.ToString()))
		{
			if(BattleManager.Instance != null && BattleManager.Instance.currentMonsterInfo != null)
			{
				return GetCrewStatData(id, playerData.crewData[id.ToString()].level, (CrewType)monsterModel[id].type, BattleManager.Instance.currentMonsterInfo.type);
			}else{
				return GetCrewStatData(id, playerData.crewData[id.ToString()].level, CrewType.NONE, CrewType.NONE);
			}
		}

		return crewLevelStatModel[id][0];
	}

	/// <summary>
	/// Slot keys are the slot index as a string; returns null for a missing or empty slot.
	/// </summary>
	public CrewData GetCurrentCrew(int slot)
	{
		CrewData data = null;
		if(playerData.crewSlot.ContainsKey(slot.ToString()) && playerData.crewSlot[slot.ToString()] > 0)
		{
			data = GetCrewData(playerData.crewSlot[slot.ToString()]);
		}
		
		return data;
	}
	
	/// <summary>
	/// With no free crew the message sends the player to the crew page; otherwise the slot is
	/// remembered for SetCurrentCrew before the crew_add popup opens.
	/// </summary>
	public void OpenAddCrewPopup(int slot)
	{
		List<CrewData> list = GetAvailableCrewList();
		if(list == null || list.Count == 0)
		{
			UIManager.Instance.OpenMessage(GetText("no_available_crew"), delegate(bool isConfirm) {
				MainManager.Instance.OnCrewPage();
			});
		}else{

			currentOpenSlot = slot;
			
			UIManager.Instance.OpenPopup("crew_add");
		}
	}
	
	/// <summary>
	/// Places the crew in the slot stored by OpenAddCrewPopup, then recomputes party buffs before
	/// the page and battle refresh so both see the new buffs.
	/// </summary>
	public void SetCurrentCrew(int id)
	{
		playerData.crewSlot[currentOpenSlot.ToString()] = id;
		
		CheckPartyBuffs();
		MainManager.Instance.currentMainPage.UpdatePage();

		
		BattleManager.Instance.UpdateCrew();
		
		PlayEffect("crew_add");
	}
	
	/// <summary>
	/// Toggles a crew: if it sits in a slot, that slot is emptied; otherwise it goes into the first
	/// usable slot that is empty or has no key yet. A crew with no entry or grade 0 is ignored.
	/// </summary>
	public void SetCrew(int id)
	{
		if(!playerData.crewData.ContainsKey(id.ToString()) || playerData.crewData[id.ToString()].grade == 0)
			return;

		string slotId = string.Empty;
		
		if(playerData.crewSlot.ContainsValue(id))
		{
			foreach(KeyValuePair<string, int> data in playerData.crewSlot)
			{
				if(data.Value == id)
				{
					slotId = data.Key;
					break;
				}
			}
			
			playerData.crewSlot[slotId] = 0;
			
			PlayEffect("crew_remove");
		}else{
			bool letSetCrew = false;
			// Only slots below openedCrewSlot are used; when all are full, the message callback
			// plays the no-slot effect on InfoPage or CrewPage, whichever is open.
			for (int i = 0; i < playerData.openedCrewSlot; i++)
			{
				if(playerData.crewSlot.ContainsKey(i.ToString()))
				{
					if(playerData.crewSlot[i.ToString()] <= 0)
					{
						playerData.crewSlot[i.ToString()] = id;
						letSetCrew = true;
						PlayEffect("crew_add");
						SavePlayerData();
						break;
					}
				}else{
					playerData.crewSlot.Add(i.ToString(), id);
					letSetCrew = true;
					PlayEffect("crew_add");
					SavePlayerData();
					break;
				}
			}
			
			if(!letSetCrew)
			{
				UIManager.Instance.OpenMessage(GetText("not_enough_slot"), delegate(bool isConfirm) {
					if(MainManager.Instance.currentMainPage.GetType() == typeof(InfoPage))
					{
						InfoPage page = (InfoPage)MainManager.Instance.currentMainPage;
						page.NoSlotEffect();
					}else if(MainManager.Instance.currentMainPage.GetType() == typeof(CrewPage))
					{
						CrewPage page = (CrewPage)MainManager.Instance.currentMainPage;
						page.NoSlotEffect();
					}
				});
			}
		}

		// Runs after either branch, so buffs, battle crew and page reflect an add, a removal or a
		// refused add.
		CheckPartyBuffs();
		BattleManager.Instance.UpdateCrew();

		MainManager.Instance.currentMainPage.UpdatePage();
	}

	#region "Mine"

	/// <summary>
	/// Moving the start time back by time seconds makes the mine appear that much further along.
	/// </summary>
	public void FasterMine(int time)
	{
		if(Instance.PlayerData.currentMine != null)
		{
			Instance.PlayerData.currentMine.startTime -= time;
		}
	}

	/// <summary>
	/// Moving the use time back shortens both the potion wait and the remaining buff by the same
	/// amount.
	/// </summary>
	public void FasterUsePotion(int time)
	{
		Instance.PlayerData.potionUseTime -= time;
		
		MainManager.Instance.currentMainPage.UpdatePage();
	}
	
	/// <summary>
	/// Needs at least mine.crew_num crews and the mine's coin cost; the crew ids are copied so
	/// later changes to the caller's list do not affect the running mine. currentMine is a single
	/// field, so starting a mine replaces any earlier one.
	/// </summary>
	public bool StartMine(MineData mine, List<int> crews)
	{
		if(crews.Count < mine.crew_num)
			return false;
		
		if(UseCoin(mine.cost))
		{
			MineUserInfo info = new MineUserInfo();
			info.id = mine.id;
			info.startTime = GetCurrentTime();
			
			info.crew = new List<int>();

			for (int i = 0; i < crews.Count; i++) 
			{
				info.crew.Add(crews[i]);
			}

			playerData.currentMine = info;
			SavePlayerData();
			return true;
		}

		return false;
	}
	
	public bool IsMiningCrew(int id)
	{
		if(playerData.currentMine == null)
			return false;

		for (int i = 0; i < playerData.currentMine.crew.Count; i++) {
			if(playerData.currentMine.crew[i] == id)
				return true;
		}

		return false;
	}
	
	#endregion

	#region "Available Crew"
	
	/// <summary>
	/// Also leaves out crews without a grade and crews busy in the current mine.
	/// </summary>
	public List<CrewData> GetAvailableCrewList()	// 슬롯에 배치시킨 크루를 제외한 리스트 반환
	{
		List<CrewData> list = new List<CrewData>();

		foreach(KeyValuePair<string, CrewInfo> info in playerData.crewData)
		{
			if(info.Value.grade > 0 && !playerData.crewSlot.ContainsValue(info.Value.id) && !IsMiningCrew(info.Value.id))
			{
				list.Add(GetCrewData(info.Value.id));
			}
		}
		
		return list;
	}

	#endregion

	/// <summary>
	/// Empties a slot; party buffs are recomputed after the page and battle refresh, then the data
	/// is saved.
	/// </summary>
	public void UnSetCrew(int slot)
	{
		playerData.crewSlot[slot.ToString()] = 0;

		MainManager.Instance.currentMainPage.UpdatePage();
		BattleManager.Instance.UpdateCrew();
		
		PlayEffect("crew_remove");

		CheckPartyBuffs();
		SavePlayerData();
	}

	#region "Server Time"

	// 서버 시간을 얻어오는 함수
	public void GetServerTime()
	{
		// Until SetCurrentTime runs again, SavePlayerData, ForceLoadPlayerData and
		// GetWaitRewardCoin treat the clock as unset.
		isSetCurrentTime = false;
		StartCoroutine(Protocol.Instance.GetServerTime());
	}

	bool isSetCurrentTime = false;

	/// <summary>
	/// Server time in Unix seconds, advanced locally once per second between syncs.
	/// </summary>
	long _currentTime = 0;
	// 서버에서 얻어온 시간 설정
	// 얻어온 시간을 int형으로 바로 형변환하면 오버플로우 나서
	// 1970년 1월1일 00:00:00 부터 초로 계산해서 대략 시간을 구한다
	public void SetCurrentTime (string timeString)
	{
		DateTime st = DateTime.Parse(timeString);
		// DateTime ticks are 100 nanosecond units and 621355968000000000 is the tick count at the
		// Unix epoch, so subtracting it and dividing by 10,000,000 gives Unix seconds. The reverse
		// formula appears wherever a DateTime is rebuilt from _currentTime.
		_currentTime = (st.Ticks - 621355968000000000L) / 10000000;
		
		DateTime st2 = DateTime.FromBinary (_currentTime * 10000000 + 621355968000000000L);
		_currentTime = (st2.Ticks - 621355968000000000L) / 10000000;

		Log("SetCurrentTime  !  "+timeString+"//"+_currentTime+"//"+st2.ToString());

		// The buff is cleared before CheckTimeBuff; that call refreshes it only when the hour
		// differs from the last check, and the COMPLETE branch below refreshes it again.
		currentTimeBuff = null;
		CheckTimeBuff();

		// Cancelling first keeps a single one-second chain alive, so repeated syncs do not make
		// the clock count twice per second.
		CancelInvoke("UpdateCurrentTime");
		// 1초에 한번씩 증가 시키는 함수를 호출
		Invoke("UpdateCurrentTime", 1f);
		
		gameStartTime = _currentTime;
		
		isSetCurrentTime = true;
		
		if(BattleManager.Instance != null)
		{
			BattleManager.Instance.UpdateWaitCoin();
		}
		
		UIManager.Instance.CloseLoading();

		// The first successful sync moves the load chain on to LOGIN; later syncs leave a further
		// state alone.
		if(loadState < LoadState.LOGIN)
		{
			loadState = LoadState.LOGIN;
		}
		
		// A sync during play, such as after resuming, rechecks daily quests, the page and the time
		// buff, and pays any pending share reward.
		if(loadState == LoadState.COMPLETE)
		{
			CheckResetDailyQuest();
			MainManager.Instance.UpdatePage();
			UpdateCurrentTimeBuff();

			if(isWaitShare)
			{
				RewardData reward = new RewardData();
				reward.type = RewardType.GEM;
				reward.amount = 30;
				Instance.ChargeRewardData(reward);
				UIManager.Instance.OpenMessage(Instance.GetRewardMessage(reward));
				isWaitShare = false;
			}
		}
	}
	// 1초마다 호출되는 함수
	void UpdateCurrentTime()
	{
		// 시간을 증가시킨다
		_currentTime++;
		// Invoke follows Time.timeScale, so between syncs the clock advances with game time; each
		// tick also gives CheckTimeBuff a chance to see a new hour.
		CheckTimeBuff();

		CancelInvoke("UpdateCurrentTime");
		// 1초에 한번씩 증가 시키는 함수를 호출
		Invoke("UpdateCurrentTime", 1f);
	}
	// 서버에서 가저온 시간을 얻기 위한 함수
	public long GetCurrentTime()
	{
		return _currentTime;
	}

	/// <summary>
	/// Returns a date string used as a day key by quest saves, the venice shop, the first purchase
	/// alert and the over-limit reset. Hours before resetDailyQuestHour belong to the previous day,
	/// and ToShortDateString follows the device culture.
	/// </summary>
	public string GetToday()
	{
		DateTime time = DateTime.FromBinary(_currentTime * 10000000 + 621355968000000000L);
		if(time.Hour < resetDailyQuestHour)
		{
			time = time.AddDays(-1);
		}
		
		return time.ToShortDateString();
	}
	
	public DayOfWeek GetWeekDay()
	{
		DateTime time = DateTime.FromBinary(_currentTime * 10000000 + 621355968000000000L);
		if(time.Hour < resetDailyQuestHour)
		{
			time = time.AddDays(-1);
		}
		
		return time.DayOfWeek;
	}
	
	/// <summary>
	/// Hour of the server clock, without the daily shift.
	/// </summary>
	public int GetHour()
	{
		DateTime time = DateTime.FromBinary(_currentTime * 10000000 + 621355968000000000L);
		return time.Hour;
	}

	#endregion

	#region "Save/Load"

	// 로컬에 저장되어있는 유저 정보를 가저옴
	public void LoadPlayerData()
	{
		// A local save is used at once and moves loading to COMPLETE, which starts the battle;
		// otherwise the server load coroutine is started and the state is left as it is.
		UserData localData = Protocol.Instance.LoadLocalPlayerData();
		if(localData == null)
		{
			StartCoroutine(Protocol.Instance.LoadServerPlayerData());
		}else{
			SetPlayerData(localData);
			loadState = LoadState.COMPLETE;
		}
	}
	
	// 무조건 초기화 때문에 버튼으로 실행했을 때
	public void ForceSavePlayerData()
	{
		Log("GameManager.ForceSavePlayerData   GooglePlayConnection.State = "+GooglePlayConnection.State+" || "+isSetCurrentTime+" || "+playerData);

		// Unlike SavePlayerData it ignores the load state and clock flag, but it refuses when
		// login is required and the service is not connected. It stamps the same times and sends a
		// forced save.
		if(needLogin && GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
			return;
			
		UIManager.Instance.Loading(LoadingType.MESSAGE);
		
		long plus = GetCurrentTime() - gameStartTime;
		
		playerData.lastConnectedTime = GetCurrentTime();
		playerData.lastCoinTime = GetCurrentTime();
		playerData.totalPlayedTime += plus;

		Protocol.Instance.SavePlayerData(true);
		Protocol.Instance.SaveDailyQuestData();
	}
	
	// 무조건 초기화 때문에 버튼으로 실행했을 때
	public void ForceLoadPlayerData()
	{
		// Needs both a synced clock and loaded data before asking the server for the save.
		if(!isSetCurrentTime || playerData == null)
			return;
		
		UIManager.Instance.Loading(LoadingType.SCREEN);
		StartCoroutine(Protocol.Instance.LoadServerPlayerData());
	}
	
	// 유저정보 저장
	public void SavePlayerData()
	{
		// The three guards keep a save from running during startup, before the clock is known, or
		// without data.
		if(loadState != LoadState.COMPLETE)
			return;
		
		if(!isSetCurrentTime)
			return;
		
		if(playerData == null)
			return;

		long plus = GetCurrentTime() - gameStartTime;
Log("GameManager.SavePlayerData   "+plus);
		// Only a positive play time since gameStartTime triggers a write. lastCoinTime is set to
		// now so GetWaitRewardCoin counts idle coin from this save onward.
		if(plus > 0)
		{
			playerData.lastCoinTime = GetCurrentTime();
			
			playerData.lastConnectedTime = GetCurrentTime();
			playerData.totalPlayedTime += plus;

			Protocol.Instance.SavePlayerData(false);
			Protocol.Instance.SaveDailyQuestData();
		}
	}
	
	/// <summary>
	/// Pausing saves and schedules local pushes; resuming cancels them and, in scene 1, runs the
	/// version check and another manager's reward check again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		// 일시정지 됐을 때
		if(pauseStatus)
		{
			if(playerData != null)
			{
				SavePlayerData();
				ScheduleNotification();
			}
		}else{
			GPGSManager.Instance.CancelAllLocalNotification();
			
			if(SceneManager.GetActiveScene().buildIndex == 1)
			{
				Protocol.Instance.VersionCheck();
				SA_Singleton<CrossShockManager>.Instance.CheckReward();
			}
		}
	}

	#endregion

	/// <summary>
	/// Moves the time since lastCoinTime into waitCoinTime and zeroes lastCoinTime, so a second
	/// call returns 0 until a save sets lastCoinTime again. Below 60 waited seconds nothing is
	/// paid, and the wait is capped at maxRewardTime.
	/// </summary>
	public ulong GetWaitRewardCoin()
	{
		if(playerData != null)
			Log("GetWaitRewardCoin    "+playerData.lastCoinTime+"|| "+playerData.waitCoinTime+" || "+GetCurrentTime());
		if(playerData == null || playerData.lastCoinTime == 0 || !isSetCurrentTime)
		{
			return 0;
		}

		long plus = GetCurrentTime() - playerData.lastCoinTime;
		playerData.waitCoinTime += (int)plus;
		playerData.lastCoinTime = 0;

		if(playerData.waitCoinTime < minRewardTime)
		{
			return 0;
		}
		
		if(playerData.waitCoinTime > maxRewardTime)
		{
			playerData.waitCoinTime = maxRewardTime;
		}

		ulong coin = GetCrewTotalCoin();
		
		// Pays the crew coin total times a quarter of the waited seconds, in integer math: a total
		// of 40 over 3600 seconds gives 40 × 1800 / 2 = 36000.
		ulong multi = coin * ((ulong)playerData.waitCoinTime / 2);
		
		return multi / 2;
	}

	void SetNoti(int seconds, string message)
	{
	}

	void ScheduleNotification()
	{
		// Uses the server clock, not the device clock, to find the next start of each time buff.
		DateTime now = DateTime.FromBinary(_currentTime * 10000000 + 621355968000000000L);
		
		if(PlayerPrefs.GetInt("SettingPush") == 1)
		{
			if(isTest)
			{
				GPGSManager.Instance.SetNotification(5, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
				GPGSManager.Instance.SetNotification(10, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
				GPGSManager.Instance.SetNotification(15, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
			}
			
			// Reminder pushes fire at 20 hours, then 2 and 4 days after that.
			// Random.Range(1, pushMessageMax) picks keys 1 to 5, because the upper bound is exclusive.
			GPGSManager.Instance.SetNotification(72000, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
			GPGSManager.Instance.SetNotification(72000+86400*2, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
			GPGSManager.Instance.SetNotification(72000+86400*4, GetText("title"),  GetText(string.Format(pushMessageKey, UnityEngine.Random.Range(1, pushMessageMax))));
		}
		
		// Fires at the moment the idle wait would reach maxRewardTime, and only when it is not
		// already there.
		if(PlayerPrefs.GetInt("SettingPushCoin") == 1 && maxRewardTime > playerData.waitCoinTime)
		{
			GPGSManager.Instance.SetNotification(maxRewardTime - playerData.waitCoinTime, GetText("title"),  GetText("push_message_coin"));
		}

		if(PlayerPrefs.GetInt("SettingPushBuff") == 1)
		{
			DateTime tmrw = now.AddDays(1);
			
			for (int i = 0; i < timeBuffs.Length; i++) 
			{
				// A buff starting later today is scheduled today, otherwise tomorrow: at 14:20 a
				// buff starting at 11 is 20 h 40 m away, 74400 seconds.
				DateTime start = now.Hour < timeBuffs[i].startHour ? new DateTime(now.Year, now.Month, now.Day, timeBuffs[i].startHour, 0, 0) : new DateTime(tmrw.Year, tmrw.Month, tmrw.Day, timeBuffs[i].startHour, 0, 0);

				TimeSpan sub = start - now;
				
				// The sum is equal to the whole-second span. For example, 1 h 30 m gives
				// 3600 + 1800 = 5400.
				int sec = sub.Days * 86400 + sub.Hours * 3600 + sub.Minutes * 60 + sub.Seconds;

				GPGSManager.Instance.SetNotification(sec, GetText("title"),  GetText(timeBuffs[i].pushMessageKey));
			}
		}
	}

	/// <summary>
	/// Quitting saves and schedules pushes just as pausing does.
	/// </summary>
	void OnApplicationQuit()
	{
		if(playerData != null)
		{
			SavePlayerData();
			ScheduleNotification();
		}
	}
	
	///autoScroll
	public string GetAutoRemainLabel()
	{
		// A negative count shows nothing; an hour or more uses H:M:S and less uses M:S, so 0 shows
		// 00:00.
		if(playerData.autoScroll < 0)
			return string.Empty;
		
		if(playerData.autoScroll >= 3600)
		{
			return GetHourSecString(playerData.autoScroll);
		}else{
			return GetMinSecString(playerData.autoScroll);
		}
	}

	public string GetMinString(int seconds)
	{
		return string.Format(GetText("minute"), seconds / 60);
	}

	/// <summary>
	/// 3725 seconds gives 01:02:05; zero or less gives 00:00:00, and more than 99 hours prints
	/// extra hour digits.
	/// </summary>
	public string GetHourSecString(int time)
	{
		string value = "00:00:00";
		if (time <= 0) {
			return value;
		}
		int hour = time / 3600;
		int min = (time % 3600) / 60;
		int sec = time % 60;
		value = string.Format ("{0:00}", hour) + ":" + string.Format ("{0:00}", min) + ":" + string.Format ("{0:00}", sec);

		return value;
	}
	
	/// <summary>
	/// 125 seconds gives 02:05; minutes are not wrapped into hours.
	/// </summary>
	public string GetMinSecString(int time)
	{
		string value = "00:00";
		if (time <= 0) {
			return value;
		}
		int min = time / 60;
		int sec = time % 60;
		value = string.Format ("{0:00}", min) + ":" + string.Format ("{0:00}", sec);
		
		return value;
	}
	
	#region "Sound"

	public void PlaySound(AudioSource source, AudioClip clip)
	{
		if(isEffect && source != null && clip != null)
			source.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Loads the clip from Resources/Sound on each call; a missing clip or disabled effects play
	/// nothing.
	/// </summary>
	public void PlayEffect(string path)
	{
		if(!isEffect)
			return;

		AudioClip clip = Resources.Load("Sound/"+path) as AudioClip;
		if(clip != null)
			UIManager.Instance.efxSource.PlayOneShot(clip);
	}

	/// <summary>
	/// Starts only when the clip exists and differs from the current background clip.
	/// </summary>
	public void PlayOneShotBGM(string path)
	{
		AudioClip clip = Resources.Load("Sound/"+path) as AudioClip;
		if(UIManager.Instance.bgmSource.clip != clip && clip != null)
		{
			StartCoroutine(PlayOneShotBGM(clip));
		}
	}

	/// <summary>
	/// Plays the clip once, then restores the previous looping track unless StopBGM ran during the
	/// wait. With background music off nothing changes.
	/// </summary>
	IEnumerator PlayOneShotBGM(AudioClip clip)
	{
		if(isBGM)
		{
			AudioClip preClip = UIManager.Instance.bgmSource.clip;
			
			UIManager.Instance.bgmSource.clip = clip;
			UIManager.Instance.bgmSource.loop = false;
			UIManager.Instance.bgmSource.Play();
			
			yield return new WaitForSeconds(clip.length);
			
			if(!isStopBGM)
			{
				UIManager.Instance.bgmSource.clip = preClip;
				UIManager.Instance.bgmSource.loop = true;
				UIManager.Instance.bgmSource.Play();
			}
		}
	}

	/// <summary>
	/// Random.Range with integers excludes the upper bound, so this picks BGM1, BGM2 or BGM3.
	/// </summary>
	public void PlayRandomBGM()
	{
		int index = UnityEngine.Random.Range(1, 4);
		
		PlayBGM("BGM"+index);
	}
	
	/// <summary>
	/// The flag keeps a finished one-shot clip from restarting the old track; only PlayBGM(string,
	/// bool) clears it.
	/// </summary>
	public void StopBGM()
	{
		isStopBGM = true;
		UIManager.Instance.bgmSource.Stop();
	}
	
	public void PlayBGM(AudioSource source)
	{
		if(isBGM)
		{
			source.loop = true;
			source.Play();
		}
	}
	
	public void PlayBGM(string path, bool loop)
	{
		if(!isBGM)
			return;
		
		if(isStopBGM)
		{
			isStopBGM = false;
		}
		
		AudioClip clip = Resources.Load("Sound/"+path) as AudioClip;
		if(UIManager.Instance.bgmSource.clip != clip && clip != null)
		{
			UIManager.Instance.bgmSource.clip = clip;
			UIManager.Instance.bgmSource.loop = loop;
			UIManager.Instance.bgmSource.Play();
		}
	}
	
	/// <summary>
	/// Swaps the clip even when background music is off; PlayBGM(AudioSource) then plays it,
	/// looping, only if music is on.
	/// </summary>
	public void PlayBGM(string path)
	{
		AudioClip clip = Resources.Load("Sound/"+path) as AudioClip;
		if(UIManager.Instance.bgmSource.clip != clip && clip != null)
		{
			UIManager.Instance.bgmSource.clip = clip;
			PlayBGM(UIManager.Instance.bgmSource);
		}
	}

	public void PlayBGM(AudioClip clip)
	{
		if(UIManager.Instance.bgmSource.clip != clip && clip != null)
		{
			UIManager.Instance.bgmSource.clip = clip;
			PlayBGM(UIManager.Instance.bgmSource);
		}
	}
	#endregion

	#region "Esc Key"

	/// <summary>
	/// On Android the back button arrives as KeyCode.Escape.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnEscapeKey();
		}
	}
	
	// 뒤로가기 버튼
	void OnEscapeKey()
	{
		// The back action closes the top popup first; only with no popup open does it ask to quit.
		Popup popup = UIManager.Instance.GetCurrentPopup();
		if(popup != null)
		{
			popup.Close();
		}else{

			UIManager.Instance.OpenMessage("Over", Instance.GetText("quit"), MessagePopupType.CONFIRM, delegate(bool isConfirm) {
				if(isConfirm)
				{
					Application.Quit();
				}
			});
		}
	}

	#endregion
	
	#region "ReCall"

	/// <summary>
	/// Recall is refused while any over-limit level has a cleared stage whose reward was not taken:
	/// 3 cleared with rewards for 1 and 2 blocks it.
	/// </summary>
	public bool CheckRecall()
	{
		for(int i = 0; i < playerData.limitInfo.Count; i++)
		{
			if(playerData.limitInfo[i].clearedLimit > 0)
			{
				for (int k = 1; k <= playerData.limitInfo[i].clearedLimit; k++) 
				{
					if(!playerData.limitInfo[i].rewardedLimit.Contains(k))
					{
						UIManager.Instance.OpenMessage(GetText("need_reward_over_limit"));
						return false;
					}
				}
			}
		}
		
		return true;
	}
	
	public bool CheckStageShare(int stage)
	{
		// Matches stage ids 101, 201, 301 and so on, the first stage of each hundred. Each such
		// stage returns true once and is recorded in rewardShare; other ids return false.
		if(stage / 100 > 0 && stage % 100 == 1)
		{
			if(playerData.rewardShare == null)
			{
				playerData.rewardShare = new List<int>();
				playerData.rewardShare.Add(stage);
				return true;
			}else{
				if(!playerData.rewardShare.Contains(stage))
				{
					playerData.rewardShare.Add(stage);
					return true;
				}
				return false;
			}
		}else{

			return false;
		}
	}
	
	// 환생했을 때 획득할 수 있는 지능
	public int GetRecallBonusBadge(int stage)
	{
		// Takes the badge of the last row whose stage is at or below the given stage: rows for
		// 100, 200 and 300 with stage 250 give the row for 200. A stage below the first row gives
		// 0.
		int badge = 0;
		for(int i = 0; i < recallBonus.Count; i++)
		{
			if(recallBonus[i].stage <= stage)
			{
				badge = recallBonus[i].badge;
				
				if(i == recallBonus.Count - 1)
				{
					break;
				}
			}else{
				break;
			}
		}
		
		return badge;
	}

	// 환생했을 때 획득할 수 있는 코인
	public int GetRecallBonusCoin(int stage)
	{
		int coin = 1000000;
		// Each full ten stages above 100 adds (100 + 10(i+1)) / 2 × 10000 in integer math: stage
		// 130 adds 550000, 600000 and 650000 to the base 1000000, giving 2800000. Stages below 110
		// get the base.
		int loop = (stage - 100) / 10;
		
		if(loop > 0)
		{
			for (int i = 0; i < loop; i++) 
			{
				coin += (100 + ((i+1) * 10)) / 2 * 10000;
			}
		}
		
		return coin;
	}

	/// <summary>
	/// Resets progress for a new cycle while keeping gems, badges, equipment, crew ownership and
	/// skill upgrades.
	/// </summary>
	public void DoRecall()
	{
		// Read before the reset so BattleManager.Recall receives the stage that was reached.
		int recalledStageIndex = playerData.cleardStage;

		playerData.recall++;
		// 기록된 스테이지 값 초기화
		playerData.cleardStage = 0;

		// 플레이어 레벨 초기화
		playerData.level = 1;

		// 보유한 몬스터 레벨 초기화
		foreach(KeyValuePair<string, CrewInfo> info in playerData.crewData)
		{
			// Owned crews keep grade, cards and reinforce; only their level returns to 1.
			if(info.Value.grade > 0)
			{
				info.Value.level = 1;
			}
		}

		// 슬롯 초기화
		playerData.crewSlot.Clear();
		// Slots are emptied and closed, so each must be bought again through OpenSlot.
		playerData.openedCrewSlot = 0;
		
		// 재화(골드) 초기화
		playerData.coin = 0;
		
		// 스킬 레벨 업그레이드 초기화
		foreach(KeyValuePair<string, SkillInfo> info in playerData.skillInfo)
		{
			// Skill levels drop to 0 while attack and cooldown upgrades stay on SkillInfo.
			info.Value.level = 0;
		}
		
		// Clearing the legacy dictionary stops the skill getters from copying old levels into
		// skillInfo again.
		playerData.skill.Clear();

		GPGSManager.Instance.SubmitScoreRecall(playerData.recall);
		
		UpdateQuest(QuestType.RECALL, 1, 0);
		BattleManager.Instance.Recall(recalledStageIndex);
		MainManager.Instance.currentMainPage.Init();
	}
	
	#endregion

	/// <summary>
	/// Clears the player's save keys, then every PlayerPrefs key including settings and the chosen
	/// language, and starts a blank UserData. When called from Init in test mode the state is still
	/// INIT, so the SavePlayerData call writes nothing.
	/// </summary>
	public void TestReset()
	{
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			PlayerPrefs.DeleteKey("PlayerData"+GooglePlayManager.Instance.player.playerId);
		}
		
		PlayerPrefs.DeleteKey("PlayerData");
		PlayerPrefs.DeleteKey("TutorialEquip");
		PlayerPrefs.DeleteKey("TutorialSkill");
		PlayerPrefs.DeleteKey("TutorialCrew");
		PlayerPrefs.DeleteKey("TutorialResearch");
		PlayerPrefs.DeleteKey("TutorialVIP");
		
		PlayerPrefs.DeleteAll();
		playerData = new UserData();

		GPGSManager.Instance.ResetAllAchievements();

		SavePlayerData();
	}

	#region "Music"

	public void CheckQuest(QuestType type, string target, int num)
	{
		
	}
	
	
	#endregion
	
	#region "Quest"

	/// <summary>
	/// Builds one reward line from localized labels; EQUIP shows the set name, AUTO_SCROLL converts
	/// seconds to minutes, and an unknown type gives an empty string.
	/// </summary>
	public string GetRewardMessage(RewardData reward)
	{
		switch (reward.type) {
		case RewardType.COIN:
			return Instance.GetText("coin") + " " + Instance.GetNumText(reward.amount);
		case RewardType.GEM:
			return Instance.GetText("gem") + " " + string.Format(Instance.GetText("num"), reward.amount);
		case RewardType.BADGE:
			return Instance.GetText("badge") + " " + string.Format(Instance.GetText("num"), reward.amount);
		case RewardType.EQUIP:
			return Instance.GetText(string.Format(equipSetName, reward.rewardValue));
		case RewardType.CREW:
			CrewData crew = Instance.GetCrewData(reward.rewardValue);
			return Instance.GetText(crew.name)+ " " + string.Format(Instance.GetText("card_num"), reward.amount);
		case RewardType.AUTO_SCROLL:
			return string.Format(Instance.GetText("special_auto_scroll"), reward.amount / 60);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// A header line followed by one line per reward.
	/// </summary>
	public string GetRewardMessage(List<RewardData> rewards)
	{
		string str = "\n" + Instance.GetText("rewarded") + "\n";
		
		for (int i = 0; i < rewards.Count; i++) 
		{
			str += "\n" + GetRewardMessage(rewards[i]);
		}
		
		return str;
	}
	
	public string GetRewardMessage(List<CouponRewardData> rewards)
	{
		string str = "\n" + Instance.GetText("rewarded") + "\n";
		
		for (int i = 0; i < rewards.Count; i++) 
		{
			// Coupon keys 1 to 6 stand for coin, gem, badge, equipment set, crew cards and auto
			// scroll, the same mapping ChargeCouponReward uses.
			switch (rewards[i].rewardKey) {
			case "1":
				str += "\n" + Instance.GetText("coin") + " " + Instance.GetNumText(rewards[i].rewardAmount);
				break;
			case "2":
				str += "\n" + Instance.GetText("gem") + " " + string.Format(Instance.GetText("num"), rewards[i].rewardAmount);
				break;
			case "3":
				str += "\n" + Instance.GetText("badge") + " " + string.Format(Instance.GetText("num"), rewards[i].rewardAmount);
				break;
			case "4":
				str += "\n" + Instance.GetText(string.Format(equipSetName, rewards[i].rewardValue));
				break;
			case "5":
				CrewData crew = Instance.GetCrewData(rewards[i].rewardValue);
				str += "\n" + Instance.GetText(crew.name) + " " + string.Format(Instance.GetText("card_num"), rewards[i].rewardAmount);
				break;
			case "6":
				str += "\n" + string.Format(Instance.GetText("special_auto_scroll"), rewards[i].rewardAmount / 60);
				break;
			default:
				break;
			}
		}
		
		return str;
	}

	public void RewardQuest(QuestData data)
	{
		switch (data.rewardType) {
		case RewardType.COIN:
			ChargeCoin((ulong)data.rewardAmount);
			break;
		case RewardType.AUTO_SCROLL:
			ChargeAutoScroll(data.rewardAmount);
			break;
		case RewardType.GEM:
			ChargeGem(data.rewardAmount);
			break;
		case RewardType.CREW:
			ChargeCard(data.rewardValue, data.rewardAmount);
			break;
		}

		// Adding the id to rewardedAchieves hides the quest from GetQuestList; ResetDailyQuest
		// removes daily ids again so they can be claimed the next day.
		playerData.rewardedAchieves.Add(data.id);
		SavePlayerData();
		
		if(BattleManager.Instance != null)
		{
			BattleManager.Instance.CheckNewQuest();
		}
	}
	
	/// <summary>
	/// Removes the quest with the same id from its type's list and drops the type key once the list
	/// is empty.
	/// </summary>
	void RemoveQuestList(QuestData quest)
	{
		if(questList.ContainsKey(quest.type))
		{
			if(questList[quest.type].Count > 0)
			{
				int idx = 0;
				for (int i = 0; i < questList[quest.type].Count; i++) 
				{
					if(questList[quest.type][i].id == quest.id)
					{
						idx = i;
						break;
					}
				}
				
				questList[quest.type].RemoveAt(idx);
			}
			
			if(questList[quest.type].Count == 0)
			{
				questList.Remove(quest.type);
			}
		}
	}

	/// <summary>
	/// Passes the running kill total, not an increment.
	/// </summary>
	public void KilledMonster()
	{
		playerData.killedMonster++;
		UpdateQuest(QuestType.KILL_MONSTER, playerData.killedMonster, 0);
		
		
	}
	
	public int GetClearGem(int stage)
	{
		// The gem chance falls with recalls only at low stages: multi is stage / 100 + 1 and 2 /
		// multi is integer division. Stage 50 with 10 recalls gives prob 80, so rolls 1 to 79 pay
		// one gem; from stage 200 on, 2 / multi is 0 and rolls below 100 pay multi gems.
		int multi = (stage / 100) + 1;
		int prob = 100 - ((2 / multi) * playerData.recall);
		int randomProb = UnityEngine.Random.Range(1, 101);

		if(randomProb < prob)
			return multi;

		return 0;
	}
	
	/// <summary>
	/// Quest type to its quests, built by LoadModelData; progress lives in these objects, and daily
	/// progress is written out by Protocol.SaveDailyQuestData.
	/// </summary>
	Dictionary<QuestType, List<QuestData>> questList = new Dictionary<QuestType, List<QuestData>>();

	/// <summary>
	///	퀘스트 업데이트
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="num">Number.</param>
	/// <param name="target">Target.</param>
	public void UpdateQuest(QuestType type, int num, int target)
	{
		// Ignored until loading completes, so progress made earlier is not counted.
		if(loadState != LoadState.COMPLETE)
			return;
		
		// Quests counted locally, such as login, time buff, chests and level-up counts, flip their
		// own state and may trigger the all-clear check; the other types report to the achievement
		// service through GPGSManager.
		if(questList.ContainsKey(type))
		{
			for(int i = 0; i < questList[type].Count; i++)
			{
				if(questList[type][i].state == GPAchievementState.STATE_UNLOCKED)
				{
					continue;
				}

				if(!isContinueQuest && !questList[type][i].isDaily)
				{
					continue;
				}

				switch (type) {
				case QuestType.LOGIN:
				case QuestType.LOGIN_RECALL:
					// 달성
					questList[type][i].state = GPAchievementState.STATE_UNLOCKED;
					// CheckDailyQuest can call UpdateQuest for ALL_CLEAR, whose case does not call
					// it again, so the recursion ends after one level.
					CheckDailyQuest();
					break;
				case QuestType.ALL_CLEAR:
					// 달성
					questList[type][i].state = GPAchievementState.STATE_UNLOCKED;
					break;
				case QuestType.TIME_BUFF:
					if(target == questList[type][i].target)
					{
						// 달성
						questList[type][i].state = GPAchievementState.STATE_UNLOCKED;
						CheckDailyQuest();
					}
					break;
				case QuestType.BUY_EQUIP:
				case QuestType.PARTY:
					if(questList[type][i].target == target)
					{
						GPGSManager.Instance.ReportAchievement(questList[type][i].id);
					}
					break;
				case QuestType.CHEST:
				case QuestType.PLAYER_LEVELUP:
				case QuestType.CREW_LEVELUP:
					// Steps are clamped at the total: 4 of 5 plus 3 ends at 5 and unlocks.
					questList[type][i].currentSteps += num;
					if(questList[type][i].currentSteps >= questList[type][i].totalSteps)
					{
						questList[type][i].currentSteps = questList[type][i].totalSteps;
						// 달성
						questList[type][i].state = GPAchievementState.STATE_UNLOCKED;
						CheckDailyQuest();
					}
					break;
				case QuestType.CREW_SLOT:
					// The passed num is replaced by the opened slot count minus the recorded
					// steps.
					num = playerData.openedCrewSlot - questList[type][i].currentSteps;
					GPGSManager.Instance.IncrementAchievement(questList[type][i].id, num);
					break;
				case QuestType.USE_AUTO:
					GPGSManager.Instance.IncrementAchievement(questList[type][i].id, num);
					break;
				case QuestType.PLAYER_LEVEL:
					if(num >= questList[type][i].num)
					{
						GPGSManager.Instance.ReportAchievement(questList[type][i].id);
					}
					break;
				case QuestType.CREW_LEVEL:
					if(target == questList[type][i].target && num >= questList[type][i].num)
					{
						GPGSManager.Instance.ReportAchievement(questList[type][i].id);
					}
					break;
				case QuestType.CREW_REINFORCE:
					if(target == questList[type][i].target)
					{
						if(questList[type][i].num > 1)
						{
							GPGSManager.Instance.IncrementAchievement(questList[type][i].id);
						}else{

							GPGSManager.Instance.ReportAchievement(questList[type][i].id);
						}
					}
					break;
				case QuestType.RECALL:
					if(questList[type][i].totalSteps > 1)
					{
						// Sends only the recalls not yet counted.
						if(playerData.recall > questList[type][i].currentSteps)
						{
							GPGSManager.Instance.IncrementAchievement(questList[type][i].id, playerData.recall - questList[type][i].currentSteps);
						}
					}else{
						
						GPGSManager.Instance.ReportAchievement(questList[type][i].id);
					}
					break;
				case QuestType.PURCHASE:
					if(questList[type][i].totalSteps > 1)
					{
						GPGSManager.Instance.IncrementAchievement(questList[type][i].id);
					}else{
						GPGSManager.Instance.ReportAchievement(questList[type][i].id);
					}
					break;
				case QuestType.COLLECT_CREW:
					// A target of 0 counts any crew.
					if(target == questList[type][i].target || questList[type][i].target == 0)
					{
						if(questList[type][i].totalSteps > 1)
						{
							if(questList[type][i].currentSteps < num){
								GPGSManager.Instance.IncrementAchievement(questList[type][i].id, num - questList[type][i].currentSteps);
							}
						}else{
							if(questList[type][i].num <= num){
								GPGSManager.Instance.ReportAchievement(questList[type][i].id);
							}
						}
					}
					break;
				case QuestType.SKILL_LEVELUP:
				case QuestType.SKILL_USE:
					if(questList[type][i].target == 0 || questList[type][i].target == target)
					{
						if(questList[type][i].totalSteps > 1)
						{
							GPGSManager.Instance.IncrementAchievement(questList[type][i].id);
						}else{
							GPGSManager.Instance.ReportAchievement(questList[type][i].id);
						}
					}
					break;
				case QuestType.KILL_MONSTER:
					if(questList[type][i].num <= num)
					{
						if(questList[type][i].totalSteps > 0)
						{
							GPGSManager.Instance.IncrementAchievement(questList[type][i].id, questList[type][i].num);
						}else{
							GPGSManager.Instance.ReportAchievement(questList[type][i].id);
						}
					}
					break;
				}
			}
		}

		if(BattleManager.Instance != null)
		{
			BattleManager.Instance.CheckNewQuest();
		}

		// Daily progress is written on each call, even when no quest matched.
		Protocol.Instance.SaveDailyQuestData();
	}

	/// <summary>
	///	퀘스트 리스트 반환
	/// </summary>
	/// <returns>The quest list.</returns>
	/// <param name="isDaily">If set to <c>true</c> is daily.</param>
	public List<QuestData> GetQuestList(bool isDaily)
	{	// true - daily일일퀘스트, false - not일반
		// Keeps unrewarded quests of the requested kind and only the first one for each type and
		// target pair, so quests sharing both show one at a time. Unlocked ones are inserted at
		// the front, each new one ahead of earlier ones.
		List<QuestData> list = new List<QuestData>();

		List<string> targetCheck = new List<string>();
		
		foreach(KeyValuePair<QuestType, List<QuestData>> data in questList)
		{
			for(int i = 0; i < data.Value.Count; i++)
			{
				if(data.Value[i].isDaily == isDaily)
				{
					if(playerData.rewardedAchieves.Contains(data.Value[i].id))
					{
						continue;
					}
					
					string key = data.Value[i].type.ToString()+data.Value[i].target.ToString();
					
					if(targetCheck.Contains(key))
					{
						continue;
					}
					
					targetCheck.Add(key);
					
					if(data.Value[i].state == GPAchievementState.STATE_UNLOCKED)
					{
						list.Insert(0, data.Value[i]);
					}else{
						list.Add(data.Value[i]);
					}
					
				}
			}
		}
		
		return list;
	}

	/// <summary>
	///	리스트에서 아이디에 해당하는 퀘스트 데이터 반환
	/// </summary>
	/// <returns>The quest data.</returns>
	/// <param name="id">Identifier.</param>
	QuestData GetQuestData(string id)
	{
		foreach(KeyValuePair<QuestType, List<QuestData>> data in questList)
		{
			for(int i = 0; i < data.Value.Count; i++)
			{
				if(data.Value[i].id == id)
				{
					return data.Value[i];
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the live QuestData objects, which ResetDailyQuest and SetDailyQuestList change in
	/// place.
	/// </summary>
	public List<QuestData> GetDailyQuest()
	{
		List<QuestData> list = new List<QuestData>();
		
		foreach(KeyValuePair<QuestType, List<QuestData>> data in questList)
		{
			for(int i = 0; i < data.Value.Count; i++)
			{
				if(data.Value[i].isDaily)
				{
					list.Add(data.Value[i]);
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Copies saved steps and state into the live daily quests by id. Matched entries are removed
	/// from the passed list as they are used, so that list changes for the caller. A null list
	/// resets the dailies instead.
	/// </summary>
	public void SetDailyQuestList(List<QuestData> quests)
	{
		// 날짜는 서버시간 체크해서 OK면 그냥 LoadLocal해서 다시 불러옴
		// 아니면 업적 초기화, 로컬데이터 초기화
		// 초기화 됐으면 원래 세팅대로 업적 체크함
		// 퀘스트가 값이 일치하지 않으면 달성 상태 초기화
		
		if(quests == null)
		{
			ResetDailyQuest();
		}else{
			List<QuestData> myList = GetDailyQuest();
			for(int i = 0; i < myList.Count; i++)
			{
				if(quests.Count > 0)
				{
					int idx = quests.Count;
					
					for(int k = 0; k < quests.Count; k++)
					{
						if(myList[i].id == quests[k].id)
						{
							myList[i].currentSteps = quests[k].currentSteps;
							myList[i].state = quests[k].state;
							idx = k;
							break;
						}
					}
					
					// When no id matches, idx stays past the end and no saved entry is removed.
					if(quests.Count > idx)
					{
						quests.RemoveAt(idx);
					}
				}
			}
			
			CheckDailyQuest();
		}
	}
	
	public void SetQuestList()
	{
		if(playerData == null)
		{
			return;
		}
		
		CheckResetDailyQuest();
		UpdateCurrentTimeBuff();
	}

	/// <summary>
	/// Two tests: a saved quest day that differs from GetToday resets the dailies, and so does a
	/// last connection older than the latest reset hour. With reset at 6, at 08:00 a connection
	/// from 23:00 the day before is older than 06:00 today and resets; at 05:00 the boundary is
	/// 06:00 yesterday and it does not.
	/// </summary>
	void CheckResetDailyQuest()
	{
		if(playerData == null)
			return;
		
		isCheckRestDailyQuest = true;
			
		QuestSaveProtocol data = Protocol.Instance.LoadDailyQuestData();
		if(data != null)
		{
			if(data.day == GetToday())
			{
				SetDailyQuestList(data.quests);
			}else{

				// Deletes the stale save before the reset writes a new one through UpdateQuest.
				PlayerPrefs.DeleteKey("QuestData");
				ResetDailyQuest();
			}
		}

		if(playerData != null && playerData.lastConnectedTime > 0)
		{
			DateTime then = DateTime.FromBinary(playerData.lastConnectedTime * 10000000 + 621355968000000000L);
			DateTime now = DateTime.FromBinary(_currentTime * 10000000 + 621355968000000000L);
			DateTime nowDaily = new DateTime();
			if(GetHour() >= resetDailyQuestHour)
			{
				nowDaily = new DateTime(now.Year, now.Month, now.Day, resetDailyQuestHour, 0, 0);
			}else{
				
				DateTime yesterday = now.AddDays(-1);
				nowDaily = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, resetDailyQuestHour, 0, 0);
			}
			// r equals 0 if date1 equals date2.
			// r less than 0 if date1 is earlier than date2.
			// r greater than 0 if date1 is later than date2.
			int r = DateTime.Compare(then, nowDaily);
			if(r < 0)
			{
				ResetDailyQuest();
			}
		}
	}

	// 일일퀘스트 초기화
	public void ResetDailyQuest()
	{
		// Clears the rewarded mark of each daily quest so it can be claimed again, zeroes progress
		// locally and on the achievement service, then counts today's login.
		if(playerData == null)
			return;
		
		List<QuestData> daily = GetDailyQuest();
		for(int i = 0; i < daily.Count; i++)
		{
			if(playerData.rewardedAchieves.Contains(daily[i].id))
			{
				playerData.rewardedAchieves.Remove(daily[i].id);
			}
			
			daily[i].state = GPAchievementState.STATE_REVEALED;
			daily[i].currentSteps = 0;
			GPGSManager.Instance.ResetAchievement(daily[i].id);
		}
		
		UpdateQuest(QuestType.LOGIN, 0, 0);
	}

	public void RewardQuest(string questId, RewardType rewardType, int rewardValue)
	{
	}
	
	/// <summary>
	///	퀘스트 갱신됨
	/// </summary>
	/// <param name="questId">Quest identifier.</param>
	public void UpdatedQuest(string questId)
	{
		GPAchievement quest = GooglePlayManager.Instance.GetAchievement(questId);
		if(quest == null)
			return;
		
		QuestData data = GetQuestData(questId);
		if(data == null)
			return;
		
		// Only non-daily quests take progress from the service; daily ones are tracked locally.
		if(!data.isDaily)
		{
			data.currentSteps = quest.CurrentSteps;
			data.state = quest.State;
		}
	}

	/// <summary>
	///	클라우드 퀘스트 갱신됨
	/// </summary>
	/// <param name="data">Achievement data.</param>
	public void UpdatedQuest(GK_AchievementTemplate data)
	{
		QuestData quest = GetQuestData(data.Id);
		if(quest == null)
			return;
		
		// Progress is a fraction of num steps, and num 0 counts as one step. With num 10, 0.34
		// maps to 3 steps, and 1 or more unlocks.
		quest.totalSteps = quest.num > 0 ? quest.num : 1;
		quest.currentSteps = (data.Progress < 1) ? Mathf.RoundToInt(data.Progress * quest.totalSteps) : quest.totalSteps;
		quest.state = data.Progress < 1 ? GPAchievementState.STATE_REVEALED : GPAchievementState.STATE_UNLOCKED;
	}

	void CheckDailyQuest()
	{
		if(playerData == null)
			return;
		
		// All clear means each unrewarded daily quest other than LOGIN_RECALL and ALL_CLEAR is
		// unlocked; quests already rewarded count as done.
		bool isAllClear = true;
		
		foreach(KeyValuePair<QuestType, List<QuestData>> data in questList)
		{
			for(int i = 0; i < data.Value.Count; i++)
			{
				if(playerData.rewardedAchieves.Contains(data.Value[i].id))
				{
					continue;
				}
				
				// 일일 모두 클리어가 아니면서 체크하지 않은 업적에 대해
				if(data.Value[i].isDaily && data.Value[i].type != QuestType.LOGIN_RECALL && data.Value[i].type != QuestType.ALL_CLEAR)
				{
					if(data.Value[i].state != GPAchievementState.STATE_UNLOCKED)
					{
						isAllClear = false;
						break;
					}
				}
			}
			
			if(!isAllClear)
			{
				break;
			}
		}
		
		if(isAllClear)
		{
			UpdateQuest(QuestType.ALL_CLEAR, 0, 0);
		}
	}
	
	#endregion

	#region "Rank Submit"
	/// <summary>
	/// rankingCoin grows with each ChargeCoin and is not reduced by UseCoin, so the rank reflects
	/// coin earned rather than coin held.
	/// </summary>
	public void SubmitCoinRank()
	{
		GPGSManager.Instance.SubmitScoreCoin(playerData.rankingCoin);
	}
	#endregion

	#region "Charge"
	
	/// <summary>
	/// Does not save by itself; callers follow with SavePlayerData.
	/// </summary>
	public void ChargeCoin(ulong coin)
	{
		playerData.coin += coin;
		playerData.rankingCoin += coin;
		
		MainManager.Instance.UpdateCoin(playerData.coin);
	}
	
	public void ChargeVIP(int vip)
	{
	}
	
	public void ChargeGem(int gem)
	{
		playerData.gem += gem;
		
		MainManager.Instance.UpdateGem(playerData.gem);
	}
	
	public void ChargeBadge(int badge)
	{
		playerData.badge += badge;
		
		MainManager.Instance.UpdateBadge(playerData.badge);
	}

	#endregion
	
	#region "Use"

	// 정확한 재화 소모 - bool
	public bool UseCoin(ulong coin)
	{
		// Checking first keeps the unsigned balance from wrapping below zero; a failed check shows
		// the not_enough_coin message and changes nothing.
		if(playerData.coin < coin)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_coin"), delegate(bool confirm){});
			return false;
		}

		playerData.coin -= coin;
		
		MainManager.Instance.UpdateCoin(playerData.coin);
		
		return true;
	}

	public bool UseGem(int gem)
	{
		if(playerData.gem < gem)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_dia"));
			return false;
		}
		
		playerData.gem -= gem;
		
		MainManager.Instance.UpdateGem(playerData.gem);

		return true;
	}

	public bool UseBadge(int badge)
	{
		if(playerData.badge < badge)
		{
			UIManager.Instance.OpenMessage(GetText("not_enough_badge"));
			return false;
		}
		
		playerData.badge -= badge;
		
		MainManager.Instance.UpdateBadge(playerData.badge);

		return true;
	}

	public bool OpenSlot()
	{
		// Price is indexed by the number already open, and UpdateOpenSlot receives that index
		// before the count rises.
		ulong required = (ulong)crewSlotRequireCoin[playerData.openedCrewSlot];
		if(UseCoin(required))
		{
			MainManager.Instance.UpdateOpenSlot(playerData.openedCrewSlot);
			playerData.openedCrewSlot++;

			UpdateQuest(QuestType.CREW_SLOT, 1, 0);
			
			SavePlayerData();
			return true;
		}

		return false;
	}
	#endregion

	#region "Reward"

	public void RewardBonus(RewardData data)
	{
		switch (data.type) {
		case RewardType.COIN:
			ChargeCoin(data.amount);
			break;
		case RewardType.AUTO_SCROLL:
			ChargeAutoScroll((int)data.amount);
			break;
		case RewardType.GEM:
			ChargeGem((int)data.amount);
			break;
		case RewardType.CREW:
			ChargeCard(data.rewardValue, (int)data.amount);
			break;
		}

		// Grants the reward, shows it under a header and saves.
		UIManager.Instance.OpenMessage(GetText("rewarded")+"\n"+GetRewardMessage(data), MessagePopupType.MESSAGE, null);
		SavePlayerData();
	}
	
	#endregion

	/// <summary>
	/// Only a new highest stage is recorded, and bonus popups appear for it only before the first
	/// recall. The save runs either way.
	/// </summary>
	public void ClearStage(int stage)
	{
		if(playerData.cleardStage < stage)
		{
			playerData.cleardStage = stage;

			if(playerData.recall == 0)
			{
				for(int i = 0; i < stageClearBonus.Count; i++)
				{
					if(stageClearBonus[i].stage == stage)
					{
						BonusPopup popup = UIManager.Instance.OpenPopup("bonus") as BonusPopup;
						popup.SetData(stageClearBonus[i]);
					}
				}
			}
		}
		SavePlayerData();
	}
	
	/// <summary>
	/// A save without the tutorial flag is replaced by a fresh UserData. The data is then migrated:
	/// old set ids in hasEquip and currentEquip are expanded into piece ids, and equipped ids
	/// missing from equipmentModel are moved to set 1 with the same piece number. After that, party
	/// buffs, pending purchases, battle, main page and daily quests are brought up to date.
	/// </summary>
	public void SetPlayerData(UserData data)
	{
		Log("SetPlayerData   "+(data != null ? data.id : string.Empty));
		if(data == null || !data.tutorial)
		{
			playerData = new UserData();
		}else{

			playerData = data;
		}
		
		if(GooglePlayManager.Instance.player != null)
		{
			playerData.name = GooglePlayManager.Instance.player.name;
		}
		
		// The save's id is replaced by the device id that Login stored.
		playerData.id = PlayerId;

		List<int> remove = new List<int>();
		List<int> add = new List<int>();
		// Entries below 100 are set ids from older saves; each becomes that set's six piece ids,
		// set × 100 + 1 to + 6, so 3 becomes 301 to 306.
		for(int i = 0; i < playerData.hasEquip.Count; i++)
		{
			if(playerData.hasEquip[i] < 100)
			{
				remove.Add(i);
				add.Add(playerData.hasEquip[i]);
			}
		}
		
		// Removed from the highest index down so the remaining recorded indices stay valid.
		for(int i = remove.Count-1; i >= 0; i--)
		{
			playerData.hasEquip.RemoveAt(remove[i]);
		}
		
		for(int i = 0; i < add.Count; i++)
		{
			for(int k = (add[i] * 100) + 1; k <= (add[i] * 100) + 6; k++)
			{
				if(!playerData.hasEquip.Contains(k))
				{
					playerData.hasEquip.Add(k);
				}
			}
		}
		
		// An old single set selection fills all six slots, EquipmentType 1 to 6, with that set's
		// pieces and is then cleared, so the conversion runs once.
		if(playerData.currentEquip > 0)
		{
			for(int i = 1; i <= 6; i++)
			{
				EquipmentType type = (EquipmentType)i;
				int itemNum = (playerData.currentEquip * 100) + i;
				
				if(playerData.currentEquipment.ContainsKey(type.ToString()))
				{
					playerData.currentEquipment[type.ToString()] = itemNum;
				}else{

					playerData.currentEquipment.Add(type.ToString(), itemNum);
				}
			}
			
			playerData.currentEquip = 0;
		}

		if(playerData.currentEquipment == null || playerData.currentEquipment.Count == 0)
		{
			int itemNum = playerData.currentEquip;
			
			foreach(KeyValuePair<int, EquipmentData> equip in equipmentModel)
			{
				int setId = equip.Key / 100;
				
				if(itemNum == setId)
				{
					playerData.currentEquipment.Add(equip.Value.equipType.ToString(), equip.Key);
				}
			}
		}

		Dictionary<string, int> updateEquip = new Dictionary<string, int>();
		
		foreach(KeyValuePair<string, int> equip in playerData.currentEquipment)
		{
			// An unknown item is replaced by the piece with the same number in set 1: 507 becomes
			// 107. Changes are collected first because a dictionary cannot be modified while it is
			// being enumerated.
			if(!equipmentModel.ContainsKey(equip.Value))
			{
				int num = equip.Value % 100;
				updateEquip.Add(equip.Key, 100+num);
			}
		}

		foreach(KeyValuePair<string, int> equip in updateEquip)
		{
			playerData.currentEquipment[equip.Key] = equip.Value;
		}

		// 파티버프확인
		CheckPartyBuffs();

		// 구매한 물건 보상받지 못했을 경우 보상
		if(waitSKU.Count > 0)
		{
			for(int i = 0; i < waitSKU.Count; i++)
			{
				RewardShopItem(waitSKU[i]);
				
				// The message names the normal or special venice pack by comparing the sku.
				string str = string.Format(GetText("rewarded_purchases"), GetText(waitSKU[i] == veniceNormalData.id ? "venice_normal_name" : "venice_special_name"));

				UIManager.Instance.OpenMessage(str, MessagePopupType.MESSAGE, null);
			}
			waitSKU.Clear();
        }

		if(waitShopItem.Count > 0)
		{
			for(int i = 0; i < waitShopItem.Count; i++)
			{
				RewardShopItem(waitShopItem[i]);
				
				string str = string.Format(GetText("rewarded_purchases"), waitShopItem[i].name);

				UIManager.Instance.OpenMessage(str, MessagePopupType.MESSAGE, null);
			}
			waitShopItem.Clear();
        }
        
		if(BattleManager.Instance != null)
		{
			// 체크해서 업데이트 해줌
			UIManager.Instance.Loading();
			BattleManager.Instance.Init();
			// The loading screen shown above is closed one second later through CloseLoading,
			// found by name.
			Invoke("CloseLoading", 1);

		}
		
		if(MainManager.Instance != null)
		{
			MainManager.Instance.Init();
		}

		// Covers the case where the clock arrived first and no daily check has run yet.
		if(isSetCurrentTime && !isCheckRestDailyQuest)
		{
			CheckResetDailyQuest();
		}
	}

	void CloseLoading()
	{
		UIManager.Instance.CloseLoading();
	}

	#region "Auto Scroll"

	public void ChargeAutoScroll(int sec)
	{
		playerData.autoScroll += sec;
		
		if(BattleManager.Instance != null)
		{
			BattleManager.Instance.UpdateAuto();
		}
	}

	//	자동 스크롤 — 실행할 때 가능 여부 체크
	public bool CheckAutoScroll()
	{
		if(playerData.autoScroll > 0)
		{
			return true;
		}

		return false;
	}

	//	자동 스크롤 — 스테이지 클리어 후 카운트 차감
	public bool UseAutoScroll()
	{
		// Each call uses one unit of the counter that ChargeAutoScroll adds to.
		if(playerData.autoScroll > 0)
		{
			playerData.autoScroll--;
			return true;
		}
		
		return false;
	}

	#endregion

	#region "Local Manage"
	
	/// <summary>
	///	언어설정 체크
	/// </summary>
	public void Init()
	{
		Log("GameManager.Init");
		
		// Tables load first; on a first run text is loaded in the default locale so the language
		// popup can be shown.
		LoadModelData();
		
		if(isTest)
			TestReset();
		
		// 인앱 결제 모듈 초기화
		BillingManager.init();

		// Without a saved locale, text loads in currentLocale's present value and the language
		// popup asks for a choice; otherwise the saved locale is applied and the title animation
		// starts.
		if(!PlayerPrefs.HasKey("SettingLocale"))
		{
			LoadText();
			UIManager.Instance.OpenPopup("language");
		}
		else
		{
			currentLocale = (Locale)PlayerPrefs.GetInt("SettingLocale");
			LoadText();
			
			if(UIManager.Instance.title != null)
			{
				UIManager.Instance.title.TrigerAni();
			}
		}
	}

	public void ForceLogin()
	{
		LoadPlayerData();
	}

	/// <summary>
	/// Cancels the ten second fallback login that Login schedules when needLogin is off.
	/// </summary>
	public void CancelForceLogin()
	{
		CancelInvoke("ForceLogin");
	}

	void TestDelayLogin()
	{
		StartCoroutine(Protocol.Instance.LoadServerPlayerData());
	}

	void Login()
	{
		// The device identifier serves as the player id.
		PlayerId = SystemInfo.deviceUniqueIdentifier; // 단말기 id를 이용해서 해당 유저의 uniqueID

		if(needLogin)
		{
			// 구글 세팅
			// login
			GPGSManager.Instance.ConnectService();
		}else{

			Invoke("ForceLogin", 10);
		}
	}
	
	void TestLogin()
	{
		// Debug helper that advances loadState one step every five seconds, running each step's
		// action.
		loadState = loadState + 1;
		
		Invoke("TestLogin", 5);
	}

	#endregion
	
	public void StartBattle()
	{
		// With login required and no connection, it retries the connection and returns, so
		// StartBattle has to be called again.
		if(!isTest && needLogin && GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
		{
			GPGSManager.Instance.ConnectService();
			return;
		}
		
		// Keeps a repeated call from loading the battle scene twice.
		if(isLoadingBattle)
		{
			return;
		}
		
		isLoadingBattle = true;

		// The scene loads asynchronously, while MainManager is initialized right away in this
		// frame.
		SceneManager.LoadSceneAsync(1);
		
		UIManager.Instance.CloseTitle();
		
		MainManager.Instance.InitBottomBtnText();
		MainManager.Instance.currentMainPage.Init();
		MainManager.Instance.Init();
		
		UpdateQuest(QuestType.LOGIN, 0, 0);
	}
	
	bool isLoadingBattle = false;

	#region "Text"
	
	/// <summary>
	///	지역을 인자로 텍스트 전체 갱신
	/// </summary>
	/// <param name="locale">Locale.</param>
	public void SetLanguage(Locale locale)
	{
		// Stores the choice, reloads text and clears the tutorial cache, then refreshes pages,
		// popups and battle labels.
		currentLocale = locale;
		PlayerPrefs.SetInt("SettingLocale", (int)currentLocale);
		
		TextLoad(locale);
		TEXT_Tutorial.Clear();

		if(MainManager.Instance != null)
		{
			MainManager.Instance.currentMainPage.SetText();
			MainManager.Instance.InitBottomBtnText();
		}
		
		UIManager.Instance.UpdatePopup();
		
		if(BattleManager.Instance != null)
		{
			BattleManager.Instance.UpdateText();
		}
	}
	
	/// <summary>
	///	통합 CSV를 이용해 로드
	/// </summary>
	void LoadText()
	{
		TextLoad(currentLocale);
	}
	
	/// <summary>
	/// The first entry for a key wins. KOR and JP pick their columns and any other locale uses
	/// English.
	/// </summary>
	void TextLoadTutorial()
	{
		TEXT_Tutorial.Clear();
		GameText data = JsonReader.Deserialize<GameText>(Resources.Load("Data/text").ToString());
		
		for (int i = 0; i < data.tutorial.Count; i++) 
		{
			string key = data.tutorial[i].key;

			if(TEXT_Tutorial.ContainsKey(key))
				continue;
			
			switch (currentLocale) {
			case Locale.KOR:
				TEXT_Tutorial.Add(key, data.tutorial[i].text_kr);
				break;
			case Locale.JP:
				TEXT_Tutorial.Add(key, data.tutorial[i].text_jp);
				break;
			default:
				TEXT_Tutorial.Add(key, data.tutorial[i].text_en);
				break;
			}
		}
	}
	
	void TextLoad(Locale locale)
	{
		TEXT.Clear();
		// Parses the whole text resource on each call; duplicate keys keep the first entry.
		GameText data = JsonReader.Deserialize<GameText>(Resources.Load("Data/text").ToString());
		
		foreach(TextContents con in data.text)
		{
			if(TEXT.ContainsKey(con.key))
				continue;

			switch (locale) {
			case Locale.KOR:
				TEXT.Add(con.key, con.text_kr);
				break;
			case Locale.JP:
				TEXT.Add(con.key, con.text_jp);
				break;
			default:
				TEXT.Add(con.key, con.text_en);
				break;
			}
		} 
	}
	
	public string GetNumText(int num)
	{
		return GetNumText((ulong)num);
	}
	
	/// <summary>
	/// Values from one million up to a quadrillion get M, B or T suffixes through GetFloatString;
	/// other values print with culture digit grouping. 2,345,678 becomes 2.346M.
	/// </summary>
	public string GetNumText(ulong num)
	{
		if(num >= 1000000 && num < 1000000000)
		{
			return GetFloatString((float)num / 1000000f) + "M";
		}else if(num >= 1000000000 && num < 1000000000000){
			
			return GetFloatString((float)num / 1000000000f) + "B";
		}else if(num >= 1000000000000 && num < 1000000000000000){

			return GetFloatString((float)num / 1000000000000f) + "T";
		}else{
			
			return string.Format("{0:n0}", num);
		}
	}
	
	/// <summary>
	/// Keeps four significant digits: three decimals below 10, two below 100, one below 1000, and
	/// whole numbers above that.
	/// </summary>
	string GetFloatString(float num)
	{
		if(num < 10)
		{
			num *= 1000;
			num = Mathf.Round(num);
			num /= 1000;
			
			return num.ToString();
		}else if(num < 100){
			num *= 100;
			num = Mathf.Round(num);
			num /= 100;
			
			return num.ToString();
		}else if(num < 1000){
			num *= 10;
			num = Mathf.Round(num);
			num /= 10;
			
			return num.ToString();
		}else{

			num = Mathf.Round(num);
			
			return string.Format("{0:n0}", num);
		}
	}

    /// <summary>
    /// A missing key returns the key itself, so an untranslated entry shows its raw key.
    /// </summary>
    public string GetText(string key)
    {
        return TEXT.ContainsKey(key) ? TEXT[key] : key;
    }

    public string GetTextTutorial(string key)
    {
        if (TEXT_Tutorial.Count == 0)
	        TextLoadTutorial();
	    
        return TEXT_Tutorial.ContainsKey(key) ? TEXT_Tutorial[key] : key;
    }

    /// <summary>
    /// A missing script shows as the word script followed by the key.
    /// </summary>
    public string GetScript(int key)
	{
		return SCRIPT.ContainsKey(key) ? SCRIPT[key] : "script "+key;
	}
	#endregion
	
	#region "Layer"

	/// <summary>
	/// Sets the layer on the object and, recursively, on each descendant.
	/// </summary>
	public void SetLayerChild(GameObject go, int layer)
	{
		go.layer = layer;
		
		if(go.transform.childCount > 0)
		{
			for (int i = 0; i < go.transform.childCount; i++) 
			{
				SetLayerChild(go.transform.GetChild(i).gameObject, layer);
			}
		}
	}
	
	#endregion

	#region "Model Data"
	
	public int GetResearchLevel(LaboratoryType type)
	{
		return 0;
	}
	
	/// <summary>
	/// Clears the tables and loads them again from Resources/Data. An exception is logged and
	/// swallowed, so tables filled before the failure stay filled and later ones stay empty.
	/// </summary>
	void LoadModelData()
	{
		stageModel.Clear();
		monsterModel.Clear();
		playerLevelStatList.Clear();
		equipmentModel.Clear();
		playerSkillModel.Clear();
		vipBenefitsModel = null;
		crewLevelStatModel.Clear();

		try{
			
			ModelData data = JsonReader.Deserialize<ModelData>(Resources.Load("Data/model_data").ToString());
			
			for (int i = 0; i < data.stage.Count; i++) 
			{
				stageModel.Add(data.stage[i].id, data.stage[i]);
			}
			
			maxStage = stageModel.Count;
			
			for (int i = 0; i < data.monster.Count; i++) 
			{
				monsterModel.Add(data.monster[i].id, data.monster[i]);
			}

			playerLevelStatList = data.player;
			playerSkillModel.Add(1, data.player_skill_1);
			playerSkillModel.Add(2, data.player_skill_2);
			playerSkillModel.Add(3, data.player_skill_3);
			playerSkillModel.Add(4, data.player_skill_4);
			
			for (int i = 0; i < data.equipment.Count; i++) 
			{
				equipmentModel.Add(data.equipment[i].id, data.equipment[i]);
			}
			
			vipBenefitsModel = new VipBenefitsData[data.vip_benefits.Count];
			for (int i = 0; i < data.vip_benefits.Count; i++) 
			{
				vipBenefitsModel[i] = data.vip_benefits[i];
			}
			
			mineModel = data.mine;
			
			CrewModelData crewData = JsonReader.Deserialize<CrewModelData>(Resources.Load("Data/crew_data").ToString());
			
			// Crew tables exist for ids 1 to 22, matching crew_1 to crew_22 in the resource.
			crewLevelStatModel.Add(1, crewData.crew_1);
			crewLevelStatModel.Add(2, crewData.crew_2);
			crewLevelStatModel.Add(3, crewData.crew_3);
			crewLevelStatModel.Add(4, crewData.crew_4);
			crewLevelStatModel.Add(5, crewData.crew_5);
			crewLevelStatModel.Add(6, crewData.crew_6);
			crewLevelStatModel.Add(7, crewData.crew_7);
			crewLevelStatModel.Add(8, crewData.crew_8);
			crewLevelStatModel.Add(9, crewData.crew_9);
			crewLevelStatModel.Add(10, crewData.crew_10);
			crewLevelStatModel.Add(11, crewData.crew_11);
			crewLevelStatModel.Add(12, crewData.crew_12);
			crewLevelStatModel.Add(13, crewData.crew_13);
			crewLevelStatModel.Add(14, crewData.crew_14);
			crewLevelStatModel.Add(15, crewData.crew_15);
			crewLevelStatModel.Add(16, crewData.crew_16);
			crewLevelStatModel.Add(17, crewData.crew_17);
			crewLevelStatModel.Add(18, crewData.crew_18);
			crewLevelStatModel.Add(19, crewData.crew_19);
			crewLevelStatModel.Add(20, crewData.crew_20);
			crewLevelStatModel.Add(21, crewData.crew_21);
			crewLevelStatModel.Add(22, crewData.crew_22);
			
			crewBuffSetList = data.crew_set_buff;
			
			for (int i = 0; i < data.quest.Count; i++) 
			{
				if(!isContinueQuest && !data.quest[i].isDaily)
					continue;
				
				data.quest[i].state = GPAchievementState.STATE_REVEALED;
				// Quests start revealed with totalSteps equal to num; SetDailyQuestList and
				// UpdatedQuest later overwrite their progress.
				data.quest[i].totalSteps = data.quest[i].num;
				
				if(questList.ContainsKey(data.quest[i].type))
				{
					questList[data.quest[i].type].Add(data.quest[i]);
				}else{
					
					questList.Add(data.quest[i].type, new List<QuestData>(){data.quest[i]});
				}
			}
		}catch(Exception ex)
		{
			Log("Error! LoadModelData exception = "+ex);
		}
	}
	

	#endregion
	
	/// <summary>
	/// Grants each cash item whose id matches the sku.
	/// </summary>
	public void SuccessConsume(string sku)
	{
		for(int i = 0; i < shopItemModel.Count; i++)
		{
			if(shopItemModel[i].saleType == SaleType.CASH && shopItemModel[i].id == sku)
			{
				RewardShopItem(shopItemModel[i]);
			}
		}
	}

	/// <summary>
	/// Only EQUIP rewards of matching cash packages are granted again; ChargeEquipSet adds only
	/// pieces not already owned, so repeating a restore adds nothing.
	/// </summary>
	public void RestoreItem(string sku)
	{
		for(int i = 0; i < shopItemModel.Count; i++)
		{
			if(shopItemModel[i].saleType == SaleType.CASH && shopItemModel[i].id == sku)
			{
				for (int k = 0; k < shopItemModel[i].packageRewards.Count; k++) 
				{
					if(shopItemModel[i].packageRewards[k].type == RewardType.EQUIP)
					{
						ChargeRewardData(shopItemModel[i].packageRewards[k]);
					}
				}
			}
		}
	}

	public void RewardShopItem(string sku)
	{
		if(playerData == null)
		{
			waitSKU.Add(sku);
			return;
		}

        // Normal and special venice packs draw random crew cards; any sku other than the normal
        // pack's id gets the special draw.
        RewardData[] rewards = sku==veniceNormalData.id ? GetVeniceNormalData() : GetVeniceSpecialData();

        Debug.Log("RewardShopItem    " + sku+"//"+rewards.Length);

		for (int i = 0; i < rewards.Length; i++)
		{
			ChargeRewardData(rewards[i]);
		}
		
		// If the venice popup is open it shows the drawn cards.
		Popup popup = UIManager.Instance.GetCurrentPopup();
		if(popup != null && popup.GetType() == typeof(VenicePopup))
		{
			VenicePopup venicePopup = (VenicePopup)popup;
			venicePopup.ShowRewardData(rewards);
		}

		SavePlayerData();
	}
	
	public void RewardShopItem(ShopItemData data)
	{
		if(playerData == null)
		{
			waitShopItem.Add(data);
			return;
		}
		
		// SPECIAL items grant each package reward and show them together; other items grant one
		// reward by rewardType.
		if(data.type == ShopType.SPECIAL)
		{
			for (int i = 0; i < data.packageRewards.Count; i++) 
			{
				ChargeRewardData(data.packageRewards[i]);
			}
			
			UIManager.Instance.OpenMessage(GetRewardMessage(data.packageRewards), MessagePopupType.MESSAGE, null);
		}else{

			switch (data.rewardType) {
			case RewardType.COIN:
				ChargeCoin((ulong)data.amount);
				break;
			case RewardType.AUTO_SCROLL:
				ChargeAutoScroll(data.amount);
				break;
			case RewardType.GEM:
				ChargeGem(data.amount);
				break;
			case RewardType.CREW:
				ChargeCard(data.valueMin, data.amount);
				break;
			case RewardType.POTION:
			case RewardType.POTION_CRAZY:
					// Potions hand UsePotion to MainManager.PotionEffect as a callback and return
					// without the success message or a save here.
					MainManager.Instance.PotionEffect(delegate() {
						UsePotion(data);
					});
				return;
			}
		}
		
		UIManager.Instance.OpenMessage(string.Format(GetText("success_buy_shop_item"), GetText(data.name)));
		SavePlayerData();
	}

	/// <summary>
	/// Seconds left of the potion wait: a potion used 600 seconds ago gives 300.
	/// </summary>
	public int GetPotionRemainTime()
	{
		int t = (int)(GetCurrentTime() - playerData.potionUseTime);
		
		if(t >= potionBuyTerm)
		{
			return 0;
		}
		
		return potionBuyTerm - t;
	}
	
	/// <summary>
	/// Returns the share of the buff still left, from 1 down to 0: a 600 second buff used 150
	/// seconds ago gives 0.75. When it has run out the buff is cleared here and stats and the page
	/// refresh.
	/// </summary>
	public float GetPotionBuffRemain()
	{
		if(playerData == null)
		{
			return 0;
		}
		
		if(playerData.potionAmount == 0 || playerData.potionBuff == 0)
		{
			return 0;
		}
		
		int t = (int)(GetCurrentTime() - playerData.potionUseTime);
		
		if(t > playerData.potionAmount)
		{
			playerData.potionBuff = 0;
			playerData.potionAmount = 0;
			BattleManager.Instance.SetPlayerStat();
			MainManager.Instance.currentMainPage.UpdatePage();
			return 0;
		}
		
		return (float)(playerData.potionAmount - t) / playerData.potionAmount;
	}

	void UsePotion(ShopItemData data)
	{
		// Random.Range with integers excludes the upper bound, so the + 1 lets valueMax itself be
		// drawn.
		int rewardAmount = UnityEngine.Random.Range(data.valueMin, data.valueMax + 1);

		if(data.rewardType == RewardType.POTION_CRAZY)
		{
			// A crazy potion after an earlier potion has even odds of giving no buff; one used
			// with no earlier use time still works.
			if(playerData.potionUseTime > 0 && UnityEngine.Random.Range(0, 2) == 0)
			{
				rewardAmount = 0;
				UIManager.Instance.OpenMessage(GetText("used_no_potion"));
			}else{
				PlayEffect("Present_Tada");
				UIManager.Instance.OpenMessage(string.Format(GetText("used_potion"), rewardAmount));
			}
		}
		else
		{
			PlayEffect("Present_Tada");
			UIManager.Instance.OpenMessage(string.Format(GetText("used_potion"), rewardAmount));
		}
		// Starts the wait and the buff together: amount is the buff's duration in seconds and the
		// random value its attack percent.
		playerData.potionUseTime = GetCurrentTime();
		playerData.potionBuff = rewardAmount;
		playerData.potionAmount = data.amount;
		BattleManager.Instance.UpdateStat();
		MainManager.Instance.currentMainPage.UpdatePage();
	}

	/// <summary>
	///	상점 아이템 구매
	/// </summary>
	/// <param name="data">Data.</param>
	public void BuyShopItem(ShopItemData data)
	{
		// The potion surcharge on itemCost is read only by the GEM branch.
		int itemCost = data.cost;

		if(data.rewardType == RewardType.POTION || data.rewardType == RewardType.POTION_CRAZY)
		{
			if(GetPotionRemainTime() > 0)
			{
				itemCost += removePotionWaitTimeCost;
			}
		}
		
		bool isCharged = false;
		
		switch (data.saleType) {
		// CASH starts the store purchase and grants nothing here; isCharged stays false.
		case SaleType.CASH:
			BillingManager.Purchase(data.id);
			break;
		case SaleType.COIN:
			isCharged = UseCoin((ulong)data.cost);
			break;
		case SaleType.GEM:
			isCharged = UseGem(itemCost);
			break;
		case SaleType.BADGE:
			isCharged = UseBadge(data.cost);
			break;
		default:
			break;
		}

		if(isCharged)
		{
			RewardShopItem(data);
		}
	}

	#region "New"

	/// <summary>
	/// Appends the id to a comma-separated list in PlayerPrefs; an id can appear more than once.
	/// </summary>
	public void SetNewEquip(int id)
	{
		string val = PlayerPrefs.GetString("EquipNew");
		
		if(!string.IsNullOrEmpty(val))
		{
			string[] splits = val.Split(',');
			if(splits.Length > 0)
			{
				val = val + "," + id.ToString();
				PlayerPrefs.SetString("EquipNew", val);	
			}else{
				
				PlayerPrefs.SetString("EquipNew", id.ToString());
			}
		}else{
			PlayerPrefs.SetString("EquipNew", id.ToString());
		}
	}

	public void RemoveNewEquip(int id)
	{
		string val = PlayerPrefs.GetString("EquipNew");
		Log("RemoveNewEquip   "+id + " // "+val);
		if(String.IsNullOrEmpty(val))
			return;
		
		string[] splits = val.Split(',');
		if(splits == null || splits.Length == 0)
			return;
		
		// With duplicates, the last match is the one removed.
		int index = -1;
		for (int i = 0; i < splits.Length; i++) 
		{
			int itemId = int.Parse(splits[i]);
			if(itemId == id)
			{
				index = i;
			}
		}
		
		if(index >= 0)
		{
			string str = string.Empty;
			
			for (int i = 0; i < splits.Length; i++) 
			{
				if(i == index)
					continue;
				
				if(string.IsNullOrEmpty(str))
				{
					str = splits[i];
				}else{

					str += ("," + splits[i]);
				}
			}
			
			PlayerPrefs.SetString("EquipNew", str);
		}
	}

	/// <summary>
	/// Each stored entry must parse as an integer.
	/// </summary>
	public bool IsNewEquip(int id)
	{
		string val = PlayerPrefs.GetString("EquipNew");
		
		if(String.IsNullOrEmpty(val))
			return false;
		
		string[] splits = val.Split(',');
		if(splits == null || splits.Length == 0)
			return false;
		
		for (int i = 0; i < splits.Length; i++) 
		{
			int itemId = int.Parse(splits[i]);
			if(itemId == id)
			{
				return true;
			}
		}
		
		return false;
	}
	#endregion

	#region "Alert"

	// 버프 시간 체크
	public bool CheckAtkBuffTime()
	{
		// ATK buff hours are 11 and 12 and CRI hours 17 and 18, on the server clock.
		return GetHour() >= 11 && GetHour() < 13;
	}

	public bool CheckCriBuffTime()
	{
		return GetHour() >= 17 && GetHour() < 19;
	}

	/// <summary>
	/// Collects the UIWidget on this transform and on each descendant, depth first.
	/// </summary>
	public List<UIWidget> GetUI (Transform tr)
	{
		List<UIWidget> list = new List<UIWidget>();
		
		UIWidget wid = tr.GetComponent<UIWidget> ();
		if (wid != null) {
			list.Add(wid);
		}
		
		if (tr.childCount > 0) {
			for (int i = 0; i < tr.childCount; i++) {
				list.AddRange(GetUI (tr.GetChild (i)));
			}
		}
		
		return list;
	}

	public void Fade (bool isShow, Transform tr, float duration)
	{
		
		List<UIWidget> uiList = Instance.GetUI (tr);
		for (int i = 0; i < uiList.Count; i++) {
			// A copy of i is taken so each lambda reads its own widget; the loop variable itself
			// is shared by all the lambdas.
			int idx = i;
			DOTween.To(()=>{return uiList[idx].alpha;}, x => uiList[idx].alpha = x, isShow ? 1f : 0f, duration).OnComplete(()=>
			{
			}
			);
		}
	}
	
	public void KillTween (object obj)
	{
		// Kills each DOTween tween registered with obj as its target.
		List<Tween> tweens = DOTween.TweensByTarget (obj);
		if (tweens != null) {
			for (int i = 0; i < tweens.Count; i++) {
				tweens [i].Kill ();
			}
		}
	}
	
	/// <summary>
	/// 퀘스트 완료 했지만 보상 안받음
	/// </summary>
	/// <returns>The quest alert.</returns>
	public AlertType CheckQuestAlert()
	{
		return AlertType.NONE;
	}
	
	/// <summary>
	/// 첫구매 보상을 아직 안받음
	/// </summary>
	/// <returns>The first purchase alert.</returns>
	public AlertType CheckFirstPurchaseAlert()
	{
		// Reports COMPLETE on the first check of each game day and records the day, so later
		// checks that day return NONE.
		if(PlayerPrefs.GetString("FirstPurchaseAlert") == GetToday())
		{
			return AlertType.NONE;
		}else{

			PlayerPrefs.SetString("FirstPurchaseAlert", GetToday());
			
			return AlertType.COMPLETE;
		}
	}

    /// <summary>
    /// 장비에 뉴 표시가 있는지
    /// </summary>
    /// <returns>The inventroy alert.</returns>
    public AlertType CheckInventroyAlert()
    {
		return AlertType.NONE;
    }

	public AlertType CheckDailyQuestAlert()
	{
		return AlertType.NONE;
	}

	public AlertType CheckCrewAlert()
	{
		return AlertType.NONE;
	}

	public AlertType CheckResearchAlert()
	{
		return AlertType.NONE;
	}

	// 연구소 페어리 페이지 표시 체크
	public AlertType CheckResearchAlertFairy()
	{
		return AlertType.NONE;
	}
	
	/// <summary>
	///	연구소 > 피버 업 알림
	/// </summary>
	/// <returns>The research alert fever.</returns>
	public AlertType CheckResearchAlertFever()
	{
		return AlertType.NONE;
	}

	#endregion

	#region "GetReward"
	
	/// <summary>
	/// Seconds until the free coin chest, or 0 when it is ready; the gem and card chests work the
	/// same way with their own terms.
	/// </summary>
	public int GetFreeCoinRemainTime()
	{
		int t = (int)(GetCurrentTime() - playerData.freeCoinTime);
		
		if(t >= freeCoinTerm)
		{
			return 0;
		}
		
		return freeCoinTerm - t;
	}

	public int GetFreeGemRemainTime()
	{
		int t = (int)(GetCurrentTime() - playerData.freeGemTime);
		
		if(t >= freeGemTerm)
		{
			return 0;
		}
		
		return freeGemTerm - t;
	}
	
	public int GetFreeCardRemainTime()
	{
		int t = (int)(GetCurrentTime() - playerData.freeCardTime);
		
		if(t >= freeCardTerm)
		{
			return 0;
		}
		
		return freeCardTerm - t;
	}
	
	/// <summary>
	/// Starts the coin wait and returns the reward without granting it; the amount is 10 to 100
	/// percent of the current stage monster's HP, so HP 5000 and a roll of 40 give 2000.
	/// </summary>
	public RewardData GetCoinRewardData()
	{
		playerData.freeCoinTime = GetCurrentTime();
		RewardData reward = new RewardData();
		int prob = UnityEngine.Random.Range(10, 101);
		ulong monsterHp = GetMonsterInfo(BattleManager.Instance.currentStageIndex).totalHp;

		reward.type = RewardType.COIN;
		reward.amount = (ulong)(monsterHp * (0.01f * prob));
		SavePlayerData();
		return reward;
	}

	public RewardData GetGemRewardData()
	{
		playerData.freeGemTime = GetCurrentTime();

		RewardData reward = new RewardData();
		reward.type = RewardType.GEM;
		
		int prob = UnityEngine.Random.Range (0, 100);
		int rate = 0;
		// Rolls 0 to 99 against running totals: rates 60, 30 and 10 with a roll of 75 pick the
		// second entry.
		for(int i = 0; i < gemRate.Length; i++)
		{
			rate += gemRate[i].rate;
			if(prob < rate)
			{
				reward.amount = (ulong)gemRate[i].amount;
				break;
			}
		}

		SavePlayerData();
		return reward;
	}

	public RewardData GetFreeCardRewardData()
	{
		playerData.freeCardTime = GetCurrentTime();
		
		RewardData reward = new RewardData();
		reward.type = RewardType.CREW;
		
		// Draws a stage from 1 to cleardStage + 1, since the upper bound is exclusive, and grants
		// one card of that stage's monster.
		int random = UnityEngine.Random.Range(1, playerData.cleardStage+2);
		
		reward.rewardValue = stageModel[random].object_id;
		reward.amount = 1;
		
		SavePlayerData();
		
		return reward;
	}

	public RewardData[] GetGemCardRewardData()
	{
		RewardData[] rewards = new RewardData[10];
		
		rewards[0] = new RewardData();
		rewards[0].type = RewardType.CREW;
		// The first card is the monster of the next uncleared stage and the other nine are random
		// stages up to it; unlike the free card, no wait is stamped.
		rewards[0].rewardValue = stageModel[playerData.cleardStage+1].object_id;
		rewards[0].amount = 1;

		for (int i = 1; i < rewards.Length; i++) 
		{
			rewards[i] = new RewardData();
			int random = UnityEngine.Random.Range(1, playerData.cleardStage+2);
		
			rewards[i].type = RewardType.CREW;
			rewards[i].rewardValue = stageModel[random].object_id;
			rewards[i].amount = 1;
		}
		
		SavePlayerData();
		return rewards;
	}
	
	#endregion

	#region Coupon

	public void ChargeCouponReward(CouponRewardData data)
	{
		switch (data.rewardKey) {
		case "1":
			ChargeCoin((ulong)data.rewardAmount);
			break;
		case "2":
			ChargeGem(data.rewardAmount);
			break;
		case "3":
			ChargeBadge(data.rewardAmount);
			break;
		case "4":
			ChargeEquipSet(data.rewardValue);
			break;
		case "5":
			ChargeCard(data.rewardValue, data.rewardAmount);
			break;
		// Auto scroll coupons also restart the battle's auto mode.
		case "6":
			ChargeAutoScroll(data.rewardAmount);
			if(BattleManager.Instance != null)
			{
				BattleManager.Instance.InitAuto();
			}
			break;
		}
		
		SavePlayerData();
	}
    /// <summary>
    /// Grants without saving or showing a message; callers handle both.
    /// </summary>
    public void ChargeRewardData(RewardData data)
    {
        switch (data.type)
        {
            case RewardType.COIN:
                ChargeCoin(data.amount);
                break;
            case RewardType.GEM:
                ChargeGem((int)data.amount);
                break;
            case RewardType.BADGE:
                ChargeBadge((int)data.amount);
                break;
            case RewardType.EQUIP:
                ChargeEquipSet(data.rewardValue);
			break;
            case RewardType.CREW:
                ChargeCard(data.rewardValue, (int)data.amount);
                break;
            case RewardType.AUTO_SCROLL:
                ChargeAutoScroll((int)data.amount);
                break;
        }
    }
    #endregion

    #region "H:M:S"

    /// <summary>
    /// Starting at -1 makes the first CheckTimeBuff see an hour change.
    /// </summary>
    int preHour = -1;
	
	/// <summary>
	/// Runs on each clock tick; on an hour change it refreshes the time buff, battle stats and the
	/// daily reset check.
	/// </summary>
	public void CheckTimeBuff()
	{
		// H:M:S
		// 변경된 시간(시)을 체크가능
		int hour = GetHour();
		if(hour != preHour)
		{
			// 설정된 버프가 바뀌었다면 적용
			UpdateCurrentTimeBuff();
			
			if(BattleManager.Instance != null)
			{
				BattleManager.Instance.UpdateStat();
			}

			CheckResetDailyQuest();

		}

		preHour = hour;
	}

	public void UpdateCurrentTimeBuff()
	{
		currentTimeBuff = GetTimeBuff(GetHour());	// 현재 버프 갱신
	}
	
	// 시간별 버프 정보 보내주는거
	private GameTimeBuffData GetTimeBuff(int hour)
	{
		Log("GetTimeBuff   hour = "+hour);

		for (int i = 0; i < timeBuffs.Length; i++) 
		{
			if(hour >= timeBuffs[i].startHour && hour < timeBuffs[i].overHour)
			{

				// Looking up a buff also reports the TIME_BUFF quest for it, so being in a buff
				// window can complete the matching quest.
				UpdateQuest(QuestType.TIME_BUFF, 0, timeBuffs[i].id);
				
				return timeBuffs[i];
			}
		}
		
		return null;
	}
	
	#endregion

	#region "Venice Shop"

	public int GetVeniceRemainTime()
	{
		if(!PlayerPrefs.HasKey("VeniceStartTime"))
		{
			return 0;
		}
		
		// VeniceStartTime holds Unix seconds as text.
		long beforeTime = long.Parse(PlayerPrefs.GetString("VeniceStartTime"));
		
		int t = (int)(GetCurrentTime() - beforeTime);
		
		if(t >= veniceTime)
		{
			return 0;
		}
		
		return veniceTime - t;
	}
	
	public bool CheckVeniceShop()
	{
		// At most one opening per game day: the day is stored only when the 30 percent roll
		// succeeds, so a failed roll lets a later call that day try again.
		if(PlayerPrefs.GetString("VeniceDay") != Instance.GetToday())
		{
			int prob = UnityEngine.Random.Range(0, 100);
			
			if(prob < 30)
			{
				PlayerPrefs.SetString("VeniceDay", GetToday());
				PlayerPrefs.SetString("VeniceStartTime", GetCurrentTime()+"");
				UIManager.Instance.OpenMessage(GetText("venice_shop"), GetText("venice_message"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
					UIManager.Instance.OpenPopup("venice");
				});
				
				return true;
			}
		}
		
		return false;
	}

	public RewardData[] GetVeniceNormalData()
	{
		Dictionary<int, RewardData> reward = new Dictionary<int, RewardData>();

		for (int i = 0; i < 12; i++) 
		{
			// Twelve draws over stages 1 to cleardStage + 1; repeats of a crew add to its card
			// count, so the result has one entry per distinct crew.
			int r = UnityEngine.Random.Range(1, playerData.cleardStage+2);
			int crewID = stageModel[r].object_id;
	
			if(reward.ContainsKey(crewID))
			{
				reward[crewID].amount++;
			}else{
				RewardData data = new RewardData();
				data.type = RewardType.CREW;
				data.rewardValue = crewID;
				data.amount = 1;
				reward.Add(crewID, data);
			}
		}

		RewardData[] rewards = new RewardData[reward.Count];
		int idx = 0;
		foreach(KeyValuePair<int, RewardData> data in reward)
		{
			rewards[idx] = data.Value;
			idx++;
		}
		
		return rewards;
	}

    public RewardData[] GetVeniceSpecialData()
    {
        Dictionary<int, RewardData> reward = new Dictionary<int, RewardData>();

        for (int i = 0; i < 60; i++)
        {
            // Sixty draws over stages 1 to 19, whatever the player's progress.
            int r = UnityEngine.Random.Range(1, 20);
            int crewID = stageModel[r].object_id;

            if (reward.ContainsKey(crewID))
            {
                reward[crewID].amount++;
            }
            else
            {
                RewardData data = new RewardData();
                data.type = RewardType.CREW;
                data.rewardValue = crewID;
                data.amount = 1;
                reward.Add(crewID, data);
            }
        }

        RewardData[] rewards = new RewardData[reward.Count];
        int idx = 0;
        foreach (KeyValuePair<int, RewardData> data in reward)
        {
            rewards[idx] = data.Value;
            idx++;
        }

        return rewards;
    }

    #endregion

    #region "Auto Ad"

    public int GetAutoChargeRemainTime()
	{
		if(!PlayerPrefs.HasKey("AutoAdCharge"))
		{
			return 0;
		}
		
		long beforeTime = long.Parse(PlayerPrefs.GetString("AutoAdCharge"));
		
		int t = (int)(GetCurrentTime() - beforeTime);
		
		if(t >= autoChargeAdTime)
		{
			return 0;
		}
		
		return autoChargeAdTime - t;
	}

	#endregion

	#region "Crew Reinforce"
	
	public int GetCrewReinforRequireBadge(int reinforce)
	{
		// Uses the table while it lasts, then grows its last value by 20 percent per extra step,
		// rounded each time: a table ending in 50 at index 2 gives 60 for reinforce 3 and 72 for
		// 4.
		if(reinforce < crewReinforceRequireBadge.Count)
		{
			return crewReinforceRequireBadge[reinforce];

		}else{
			int badge = crewReinforceRequireBadge[crewReinforceRequireBadge.Count-1];
			int multiply = reinforce - (crewReinforceRequireBadge.Count-1);
			for (int i = 0; i < multiply; i++) 
			{
				badge = Mathf.RoundToInt((float)badge * 1.2f);
			}
			
			return badge;
		}
	}
	#endregion

	#region "Coupon & Quest"

	/// <summary>
	/// Adds the six piece ids of a set, set × 100 + 1 to + 6, skipping ones already owned.
	/// </summary>
	public void ChargeEquipSet(int setId)
	{
		for (int i = (setId * 100) + 1; i <= (setId * 100) + 6; i++)
		{
			if(!playerData.hasEquip.Contains(i))
			{
				playerData.hasEquip.Add(i);
			}
		}
	}

	/// <summary>
	/// 쿠폰 서버에서 성공적으로 받아왔다면 호출 할 함수
	/// </summary>
	public void CouponSuccess()
	{
		// rewardReservation lets the coupon pay out once per save.
		if(playerData.rewardReservation)
		{
			UIManager.Instance.OpenMessage(GetText("already_rewarded"));
			return;
		}
		
		ChargeCoin(200000);
		ChargeEquipSet(3);
		ChargeCard(2, 25);

		playerData.rewardReservation = true;
		
		SavePlayerData();
		
		UIManager.Instance.OpenMessage(Instance.GetText("success_coupon"));
	}
	
	#endregion

	#region "Alert"

	/// <summary>
	/// True when any quest is unlocked but not yet rewarded.
	/// </summary>
	public bool IsNewQuest()
	{
		foreach(KeyValuePair<QuestType, List<QuestData>> quest in questList)
		{
			for(int i = 0; i < quest.Value.Count; i++)
			{
				if(quest.Value[i].state == GPAchievementState.STATE_UNLOCKED && !playerData.rewardedAchieves.Contains(quest.Value[i].id))
				{
					return true;
					
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Suggests the auto ad only when no auto scroll is left and its wait is over.
	/// </summary>
	public bool IsNewAutoAd()
	{
		if(playerData.autoScroll > 0)
			return false;
		
		if(GetAutoChargeRemainTime() > 0)
			return false;

		return true;
	}

	public bool IsNewChest()
	{
		if(GetFreeCoinRemainTime() == 0)
		{
			return true;
		}
		
		if(GetFreeGemRemainTime() == 0)
		{
			return true;
		}
		
		if(GetFreeCardRemainTime() == 0)
		{
			return true;
		}
		
		return false;
	}
	#endregion

	#region "Over Limit"

	/// <summary>
	/// Exits the over limit.
	/// </summary>
	/// <returns><c>true</c>, if exit over limit was overed, <c>false</c> otherwise.</returns>
	public bool ExitOverLimit()
	{
		// Leaving is refused while a cleared stage of the current level has no reward taken.
		for (int i = 1; i <= playerData.limitInfo[currentOverLimitLevel].clearedLimit; i++) 
		{
			if(!playerData.limitInfo[currentOverLimitLevel].rewardedLimit.Contains(i))
			{
				// 클리어 했지만 보상 안받았으면
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	///	오버리밋 입장
	/// </summary>
	/// <returns><c>true</c>, if over limit was entered, <c>false</c> otherwise.</returns>
	public bool EnterOverLimit()
	{
		// Counts an entry and saves; GetOverLimitProgressData resets the count each game day.
		if(playerData.enterLimit >= limitEnterPerDay)
		{
			return false;
		}
		
		playerData.enterLimit++;
		SavePlayerData();
		
		return true;
	}

	public OverLimitProgressData GetOverLimitProgressData()
	{
		return GetOverLimitProgressData(currentOverLimitLevel);
	}
	
	/// <summary>
	/// Set by GetOverLimitProgressData and read by the other over-limit methods and
	/// GetMonsterInfoOverLimit, so that call must come first.
	/// </summary>
	[HideInInspector]
	int currentOverLimitLevel = 0;
	
	// 오버리밋 현재 진행상황 체크
	public OverLimitProgressData GetOverLimitProgressData(int limitLevel)
	{
        currentOverLimitLevel = limitLevel;
        
        // Pads limitInfo so index limitLevel exists.
        if(playerData.limitInfo.Count <= limitLevel+1)
        {
			int addCount = (limitLevel+1)-playerData.limitInfo.Count;
			for (int i = 0; i < addCount; i++) 
			{
				playerData.limitInfo.Add(new LimitProgressInfo());
			}
        }

		// A new game day clears entries, progress and rewards for every level.
		if(playerData.playedLimit != GetToday()) // 오버리밋 진행한 날짜가 다를 때
		{
			playerData.enterLimit = 0; // 입장횟수 초기화
			for(int i = 0; i < playerData.limitInfo.Count; i++)
			{
				playerData.limitInfo[i].clearedLimit = 0; // 진행상황 초기화
				playerData.limitInfo[i].rewardedLimit.Clear(); // 받은 보상 초기화
			}
			playerData.playedLimit = GetToday(); // 마지막으로 진행한 날짜를 오늘 날짜로 바꿔줌
		}
		
		// 현재 오버리밋 몬스터를 체크
		int monster = 0;
		// The monster comes from the entry for this level and weekday, or 0 when none matches.
		for (int i = 0; i < overLimitWeekData.Length; i++) {
			if(limitLevel == overLimitWeekData[i].level && GetWeekDay() == overLimitWeekData[i].weekDay){
				monster = overLimitWeekData[i].monster;
				break;
			}
		}
		// 보상에 표시되는 몬스터
		for (int i = 0; i < overLimitRewardData[limitLevel].reward.Count; i++) {
			// The chosen monster is written into the shared reward table, so reward messages and
			// grants name it.
			if(overLimitRewardData[limitLevel].reward[i].type == RewardType.CREW){
				overLimitRewardData[limitLevel].reward[i].rewardValue = monster;
			}
		}
		return new OverLimitProgressData()
		{
			obj = monster,
			rewarded = playerData.limitInfo[limitLevel].rewardedLimit,
			cleard = playerData.limitInfo[limitLevel].clearedLimit,
			entered = playerData.enterLimit,
			enterMax = limitEnterPerDay
		};
	}
	
	/// <summary>
	/// Stage numbers start at 1.
	/// </summary>
	public RewardData GetOverLimitRewardData(int stageId)
	{
		return overLimitRewardData[currentOverLimitLevel].reward[stageId-1];
	}
	
	/// <summary>
	/// Keeps the highest cleared stage.
	/// </summary>
	public void CleardOverLimit(int idx)
	{
		if(playerData.limitInfo[currentOverLimitLevel].clearedLimit < idx)
		{
			playerData.limitInfo[currentOverLimitLevel].clearedLimit = idx;
			MainManager.Instance.currentMainPage.UpdatePage();
		}
	}
	
	/// <summary>
	///	몬스터 보상받았으면 상자도 열기 및 문구출력
	/// </summary>
	/// <param name="idx">Index.</param>
	public void RewardOverLimit(int idx)
	{
		// Grants the stage's reward, then records the stage as rewarded once.
		RewardData reward = overLimitRewardData[currentOverLimitLevel].reward[idx-1];
		
		switch (reward.type) {
		case RewardType.COIN:
			ChargeCoin(reward.amount);
			break;
		case RewardType.AUTO_SCROLL:
			ChargeAutoScroll((int)reward.amount);
			break;
		case RewardType.GEM:
			ChargeGem((int)reward.amount);
			break;
		case RewardType.CREW:
			ChargeCard(reward.rewardValue, (int)reward.amount);
			break;
		}
		
		PlayEffect("crew_add");
		UIManager.Instance.OpenMessage(Instance.GetText("rewarded")+"\n"+GetRewardMessage(reward));
		
		if(!playerData.limitInfo[currentOverLimitLevel].rewardedLimit.Contains(idx))
		{
			playerData.limitInfo[currentOverLimitLevel].rewardedLimit.Add(idx);
		}

		MainManager.Instance.currentMainPage.UpdatePage();
	}

	#endregion

	/// <summary>
	/// An sku not in the shop list counts as consumable.
	/// </summary>
	public bool IsConsumingItem(string sku)
	{
		for(int i = 0; i < shopItemModel.Count; i++)
		{
			if(shopItemModel[i].id == sku)
			{
				return !shopItemModel[i].noneConsume;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Picks uniformly among SPECIAL packages with more than one reward that are not in
	/// purchasedItems, or returns null when none is left.
	/// </summary>
	public ShopItemData GetRandomSpecialShopItem()
	{
		List<ShopItemData> list = new List<ShopItemData>();

		for(int i = 0; i < shopItemModel.Count; i++)
		{
			if(shopItemModel[i].type == ShopType.SPECIAL && shopItemModel[i].packageRewards.Count > 1)
			{
				list.Add(shopItemModel[i]);
			}
		}

		if(purchasedItems.Count > 0)
		{
			List<int> remove = new List<int>();
			for(int i = 0; i < list.Count; i++)
			{
				for(int k = 0; k < purchasedItems.Count; k++)
				{
					if(list[i].id == purchasedItems[k])
					{
						remove.Add(i);
						break;
					}
				}
			}

			// Removed from the highest index down so the stored indices stay valid.
			for(int i = remove.Count-1; i >= 0; i--)
			{
				list.RemoveAt(remove[i]);
			}
		}

		if(list.Count > 0)
		{
			int idx = UnityEngine.Random.Range(0, list.Count);
			return list[idx];
		}

		return null;
	}

}
