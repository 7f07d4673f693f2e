/*
 * Plain data classes for game content and player state: records for equipment, stages, monsters,
 * crews, skills, mines, shop items, quests, rewards, coupon replies and a version reply. ModelData
 * and CrewModelData group lists of these records under fixed field names. UserData's constructor
 * is the only code here with behaviour. It picks an id from the device, or from the Google Play
 * player when signed in, then grants a starting crew, six owned equipment ids and one equipped
 * item per slot. Apart from that constructor reading the GameManager and Google Play singletons,
 * none of the classes hold shared state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EquipmentData {
	public int id;
	public EquipmentType equipType;
	public int needLevel;
	public SaleType saleType;
	/// <summary>
	/// cost and attack are unsigned 64-bit values, while critical and coin are floats.
	/// </summary>
	public ulong cost;
	public ulong attack;
	public float critical;
	public float coin;
	public string texture;
	public string icon;
}

[Serializable]
public class FairyColor {
	/// <summary>
	/// Pairs one LaboratoryType with a Unity Color; the class is marked Serializable like
	/// EquipmentData and ShopItemData.
	/// </summary>
	public LaboratoryType type;	
	public Color color;
}

public class MonsterInfo {
	public int id;
	public int stageId;
	public string name;	
	public string desc;
	public string path;
	public float drop;
	/// <summary>
	/// totalHp is unsigned 64-bit like StageData.hp, and type reuses the CrewType enum rather than
	/// a monster-specific one.
	/// </summary>
	public ulong totalHp;
	public CrewType type;
}

public class CrewInfo {
	public int id;
	public int level;
	public int grade;
	public int cards;
	public int reinforce;
}

public class SkillInfo {
	public int id;
	public int level;
	public int atk;
	public int cool;
}

public class UserData {
	public string id;
	public string name;
	public long totalPlayedTime;
	public long lastConnectedTime;
	public long lastCoinTime;
	public int waitCoinTime;	
	public int recall;
	public int cleardStage;
	public int openedCrewSlot;
	public ulong rankingCoin;

	/// <summary>
	/// gem, badge and autoScroll are plain ints, unlike coin and rankingCoin, which are unsigned
	/// 64-bit.
	/// </summary>
	public int gem;
	public int badge;
	public int autoScroll;
	public int vipLevel;
	public int vipExp;
	public bool tutorial;
	public bool failBoss;

	//항목 별 무료 도전 시간
	public long freeCoinTime;
	public long freeGemTime;
	public long freeCardTime;
	public long potionUseTime;
	public int potionBuff;
	public int potionAmount;

	public int killedMonster;

	public MineUserInfo currentMine;
	public bool rewardReservation;
	/// <summary>
	/// Every collection in UserData is created by its field initialiser, so a fresh instance holds
	/// empty lists and dictionaries rather than null, and callers can add to them without a null
	/// check.
	/// </summary>
	public Dictionary<string, int> skill = new Dictionary<string, int>();	
	public Dictionary<string, SkillInfo> skillInfo = new Dictionary<string, SkillInfo>();	
	public List<int> hasEquip = new List<int>();
	public int currentEquip = 1;
	public Dictionary<string, int> currentEquipment = new Dictionary<string, int>();
	/// <summary>
	/// crewSlot, crewData, skill and skillInfo are keyed by strings, so a crew id such as 1 is
	/// stored under "1", as the constructor does.
	/// </summary>
	public Dictionary<string, int> crewSlot = new Dictionary<string, int>();
	public Dictionary<string, CrewInfo> crewData = new Dictionary<string, CrewInfo>();
	/// <summary>
	/// Field initialisers run before the constructor body, so coin is already 1000 when the
	/// constructor copies it into rankingCoin.
	/// </summary>
	public ulong coin = 1000;
	public int level = 1;
	public List<string> rewardedAchieves = new List<string>();
	public List<int> rewardShare = new List<int>();

	public List<LimitProgressInfo> limitInfo = new List<LimitProgressInfo>();

	public string playedLimit;
	public int enterLimit;

	/// <summary>
	/// Defaults to true for a new user.
	/// </summary>
	public bool isBossEnter = true;

	/// <summary>
	/// Sets id to the device identifier first. The id is replaced with the player's playerId, and
	/// name is set, only when GameManager.Instance.needLogin is true, the connection state is
	/// STATE_CONNECTED, and both the GooglePlayManager instance and its player are non-null. An
	/// offline user therefore keeps the device id and a null name. GameManager.Instance is read
	/// before any other check, so it must be available whenever a UserData is constructed.
	/// </summary>
	public UserData () {
		this.id = SystemInfo.deviceUniqueIdentifier;
		if( GameManager.Instance.needLogin && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED && SA_Singleton<GooglePlayManager>.Instance != null && SA_Singleton<GooglePlayManager>.Instance.player != null ) {
			this.name = SA_Singleton<GooglePlayManager>.Instance.player.name;
			this.id = SA_Singleton<GooglePlayManager>.Instance.player.playerId;		
		}
		// Every new user owns crew 1 with 24 cards, level 1, grade 0 and reinforce 0.
		CrewInfo crewInfo = new CrewInfo();
		crewInfo.id = 1;
		crewInfo.cards = 24;
		crewInfo.level = 1;
		crewInfo.grade = 0;
		crewInfo.reinforce = 0;
		this.crewData.Add("1", crewInfo);
		// Worked value: coin defaults to 1000, so rankingCoin also starts at 1000; changing the
		// coin default changes both.
		this.rankingCoin = this.coin;
		// The six ids 101 to 106 are added as owned, and the same ids are equipped below one per
		// slot, so each equipped id is also in hasEquip.
		this.hasEquip.Add(101);
		this.hasEquip.Add(102);
		this.hasEquip.Add(103);
		this.hasEquip.Add(104);
		this.hasEquip.Add(105);
		this.hasEquip.Add(106);
		// Keys are the EquipmentType member names produced by ToString, for example "WEAPON" maps
		// to 101. Dictionary.Add throws on a duplicate key, so each slot type can be added only
		// once.
		this.currentEquipment.Add(EquipmentType.WEAPON.ToString(), 101);
		this.currentEquipment.Add(EquipmentType.SHIELD.ToString(), 102);
		this.currentEquipment.Add(EquipmentType.HEAD.ToString(), 103);
		this.currentEquipment.Add(EquipmentType.BODY.ToString(), 104);
		this.currentEquipment.Add(EquipmentType.ARMS.ToString(), 105);
		this.currentEquipment.Add(EquipmentType.BOOTS.ToString(), 106);
	}
}

public class LimitProgressInfo {
	/// <summary>
	/// Starts with clearedLimit 0 and an empty rewardedLimit list.
	/// </summary>
	public int clearedLimit = 0;
	public List<int> rewardedLimit = new List<int>();
}

public class UserCharacterState {
	public int id;
	public ulong exp = 0;
	public int level = 1;
}

/// <summary>
/// Unlike UserData, these lists have no initialisers, so any field left unset when the object is
/// filled stays null. player uses LevelStatData, while the four player_skill lists use the
/// SkillLevelStatData subclass.
/// </summary>
public class ModelData {
	public List<StageData> stage;
	public List<LevelStatData> player;
	public List<SkillLevelStatData> player_skill_1;
	public List<SkillLevelStatData> player_skill_2;
	public List<SkillLevelStatData> player_skill_3;
	public List<SkillLevelStatData> player_skill_4;
	public List<MonsterData> monster;
	public List<EquipmentData> equipment;
	public List<VipBenefitsData> vip_benefits;	
	public List<CrewBuffSet> crew_set_buff;
	public List<MineData> mine;
	public List<QuestData> quest;
}

public class MineData {
	public int id;
	public string name;
	public int time;
	public int crew_num;
	public ulong cost;
	public string icon;
	public string url;
}

public class MineUserInfo {
	public int id;
	/// <summary>
	/// startTime is a long, like the time fields in UserData, and crew lists crew ids as ints.
	/// </summary>
	public long startTime;
	public List<int> crew;
}

public class CrewBuffSet {	
	public int id;
	public string name;
	public int buff_type;
	public float buff;
	public List<int> crew;
}


/// <summary>
/// Twenty-two separate fields, crew_1 to crew_22, each a list of LevelStatData. Nothing here
/// indexes them by number, so a further crew needs a further field.
/// </summary>
public class CrewModelData {
	public List<LevelStatData> crew_1;
	public List<LevelStatData> crew_2;
	public List<LevelStatData> crew_3;
	public List<LevelStatData> crew_4;
	public List<LevelStatData> crew_5;
	public List<LevelStatData> crew_6;
	public List<LevelStatData> crew_7;
	public List<LevelStatData> crew_8;
	public List<LevelStatData> crew_9;
	public List<LevelStatData> crew_10;
	public List<LevelStatData> crew_11;
	public List<LevelStatData> crew_12;
	public List<LevelStatData> crew_13;
	public List<LevelStatData> crew_14;
	public List<LevelStatData> crew_15;
	public List<LevelStatData> crew_16;
	public List<LevelStatData> crew_17;
	public List<LevelStatData> crew_18;
	public List<LevelStatData> crew_19;
	public List<LevelStatData> crew_20;
	public List<LevelStatData> crew_21;
	public List<LevelStatData> crew_22;
}

public class LevelStatData {
	public int level;
	public ulong atk;
	public float cri;
	public float coin;
	public ulong cost;
	public int atkBonus;
	public int criBonus;
	public int coinBonus;
}

/// <summary>
/// Adds cool and require_level to every field of LevelStatData, so one list type can carry both
/// stat and skill columns.
/// </summary>
public class SkillLevelStatData : LevelStatData {
	public int cool;
	public int require_level;
	
}

[Serializable]
public class ShopItemData {
	public string id;
	public bool noneConsume;
	public ShopType type;
	public RewardType rewardType;
	public int valueMin;
	public int valueMax;
	public int amount;
	public string name;
	public string desc;
	public SaleType saleType;	
	public int cost;
	public string price;
	public string icon;

	public int need_level;

	public int equip;

	/// <summary>
	/// The only list in ShopItemData. Unlike UserData's collections, it has no initialiser and
	/// starts null.
	/// </summary>
	public List<RewardData> packageRewards;		
}

public class StageData {
	public int id;
	public int object_id;
	public int object_grade;
	public float drop_rate;
	public int bg;
	public ulong hp;
	public int time;
}

public class LaboratoryData {
	public int id;
	public int type;
	public int level;
	public float duration;
	public int cost;
	public float amount;
}

public class EventData {
	public int id;
	public List<int> player_script;
	public List<int> enemy_script;
}

public class EquipmentSetBuff {	
	public int id;
	public string name;
	public int buff;
}

public class StatData {
	public int hp;
	public int attack;
	public int defense;
	public int critical;
	public int coin;
}

public class CharacterData {
	public int id;
	public string name;
	public string desc;
	public int stat;
}
public class MonsterData {
	public int id;
	public string name;
	public int type;
	public ulong attack;
}
public class PlayerSkillData {
	public int id;
	public int character;
	public int skill_num;
	public int level;
	public int need_level;	
	public int cost;
	public int attack;
	public int defense;
	public int cri;
	public int cool;
	public int effectType;
	public int effectAmount;
	public int effectTime;
}
public class SkillData {
	public int id;
	public int type;
	public int attack;
	public int defense;
	public int cri;
	public int cool;
	public int effectType;
	public int effectAmount;
	public int effectTime;
	public string name;
}
public class LevelData {
	public int level;
	public ulong exp;
	public ulong exp_total;
}

public class VipBenefitsData {
	public int id;
	public int level;
	public int daily_dia;
	public int buy_coin_bonus;
	public int auto_scroll;
	public int exp_total;
	public string script;
}
public class DailySpecialData {
	public int dia;
	public int autoScroll;
	public int bonus;
	public int crew;
}

public class QuestSaveProtocol {
	public string day;
	public List<QuestData> quests;
}

public class QuestData {
	public string id;
	public QuestType type;
	public bool isDaily;
	public int target;
	public int num;
	public string name;
	public string desc;
	public RewardType rewardType;
	public int rewardValue;
	public int rewardAmount;
	/// <summary>
	/// state reuses the GPAchievementState type, while currentSteps and totalSteps are plain ints
	/// beside it.
	/// </summary>
	public GPAchievementState state;
	public int currentSteps;
	public int totalSteps;	
}

[Serializable]
public class RewardData {
	public RewardType type;
	public int rewardValue;
	/// <summary>
	/// amount is unsigned 64-bit here, while CouponRewardData.rewardAmount is an int.
	/// </summary>
	public ulong amount;
}

public class LevelupWindowData {
	public int maxUpgrade;
	/// <summary>
	/// costs is an array, and nothing in this class ties its length to maxUpgrade.
	/// </summary>
	public ulong[] costs;
}

/// <summary>
/// Shape of a coupon reply where both result and code come as text.
/// </summary>
public class CouponRequest {
	public string result;
	public string code;
	public string message;
}

public class CouponServerRequest {
	/// <summary>
	/// Unlike CouponRequest, code is an int, and rewards come as a list of CouponRewardData, each
	/// identified by a string rewardKey.
	/// </summary>
	public int code;
	public string msg;
	public string promoName;
	public List<CouponRewardData> rewards;
}

public class CouponRewardData {
	public string rewardKey;
	public int rewardValue;
	public int rewardAmount;
}

public class VersionProtocol { 
	public string version;
}
