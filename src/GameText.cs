/*
 * Holds string tables and fixed key names, with no methods. GameText gathers three lists of
 * TextContents, and each TextContents pairs one key with one string per language suffix: text_en,
 * text_kr and text_jp. TextKey and PrefsKey contain only string constants. Every TextKey value but
 * one, and every PrefsKey value, repeats its identifier exactly. Because no code here performs a
 * lookup, nothing checks that a TextKey constant has a matching TextContents entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The three lists are independent, so the same key string could appear in more than one. Nothing
/// in this class picks between them.
/// </summary>
public class GameText {
	public List<TextContents> text;
	public List<TextContents> script;
	public List<TextContents> tutorial;
}

/// <summary>
/// Each language field has no default, so a missing string simply stays null. No fallback to
/// another language is defined here.
/// </summary>
public class TextContents {
	public string key;
	public string text_en;
	public string text_kr;
	public string text_jp;
}

/// <summary>
/// Each value repeats its identifier, so renaming the identifier alone leaves the key string
/// unchanged. Changing the value changes the string that has to match a text entry.
/// </summary>
public class TextKey {
	public const string title = "title";
	public const string shop = "shop";
	public const string coin = "coin";
	public const string yes = "yes";
	public const string no = "no";
	/// <summary>
	/// Seven stat-name keys: atk, def, cri, coin, hp, cool and atk_speed. These use the same short
	/// stat names as fields such as LevelStatData.atk and LevelStatData.cri.
	/// </summary>
	public const string stat_name_atk = "stat_name_atk";
	public const string stat_name_def = "stat_name_def";
	public const string stat_name_cri = "stat_name_cri";
	public const string stat_name_coin = "stat_name_coin";
	public const string stat_name_hp = "stat_name_hp";
	public const string stat_name_cool = "stat_name_cool";
	public const string stat_name_atk_speed = "stat_name_atk_speed";
	public const string upgrade = "upgrade";
	public const string buy = "buy";
	public const string level_require = "level_require";
	public const string max_upgrade = "max_upgrade";
	/// <summary>
	/// Five shortage keys, one each for coin, dia, medal, badge and level, all sharing the
	/// not_enough_ prefix.
	/// </summary>
	public const string not_enough_coin = "not_enough_coin";
	public const string not_enough_dia = "not_enough_dia";
	public const string not_enough_medal = "not_enough_medal";
	public const string not_enough_badge = "not_enough_badge";
	public const string not_enough_level = "not_enough_level";
	public const string success_buy_coin = "success_buy_coin";
	public const string success_buy_potion = "success_buy_potion";
	public const string sound = "sound";
	public const string vibrate = "vibrate";
	public const string equip = "equip";
	public const string skill = "skill";
	public const string memory_select_title = "memory_select_title";
	public const string memory_list_name = "memory_list_name";
	public const string set_crew = "set_crew";
	public const string unset_crew = "unset_crew";
	public const string crew_summon_success = "crew_summon_success";
	public const string crew_reinforce_success = "crew_reinforce_success";
	/// <summary>
	/// Five grade keys numbered 1 to 5, while the starting CrewInfo built in UserData has grade 0.
	/// Any pairing of a grade value with one of these keys must therefore allow for that
	/// difference.
	/// </summary>
	public const string crew_grade_1 = "crew_grade_1";
	public const string crew_grade_2 = "crew_grade_2";
	public const string crew_grade_3 = "crew_grade_3";
	public const string crew_grade_4 = "crew_grade_4";
	public const string crew_grade_5 = "crew_grade_5";
	/// <summary>
	/// This is the only TextKey constant whose value differs from its identifier: the value ends
	/// with an underscore. Used as a complete key, it matches only an entry whose key also ends
	/// with that underscore.
	/// </summary>
	public const string character_random_speech = "character_random_speech_";
	public const string infinite_mark = "infinite_mark";
	public const string time_over = "time_over";
	public const string retry = "retry";
	public const string really_open_slot = "really_open_slot";
	public const string really_upgrade_crew = "really_upgrade_crew";
	/// <summary>
	/// Two card-shortage keys, one ending in _summon and one in _upgrade.
	/// </summary>
	public const string not_enough_card_summon = "not_enough_card_summon";
	public const string not_enough_card_upgrade = "not_enough_card_upgrade";
	public const string max_upgrade_crew = "max_upgrade_crew";
	public const string not_enough_slot = "not_enough_slot";
	public const string laboratory = "laboratory";
	public const string research_fairy = "research_fairy";
	public const string research_fever = "research_fever";
	public const string research_lab = "research_lab";
	public const string buff_atk = "buff_atk";
	public const string buff_cri = "buff_cri";
	public const string inventory = "inventory";
	public const string summon = "summon";
	public const string dia_bonus_remain = "dia_bonus_remain";
	public const string time = "time";
	public const string stat_name_atk_min = "stat_name_atk_min";
	public const string stat_name_atk_max = "stat_name_atk_max";
	public const string research_complete_coin = "research_complete_coin";
	public const string research_view_ad = "research_view_ad";
	/// <summary>
	/// A run of option_ keys. The bgm, effect, push, push_coin and push_buff entries line up with
	/// the SettingBGM, SettingEffect, SettingPush, SettingPushCoin and SettingPushBuff constants in
	/// PrefsKey.
	/// </summary>
	public const string option_bgm = "option_bgm";
	public const string option_effect = "option_effect";
	public const string option_push = "option_push";
	public const string option_push_coin = "option_push_coin";
	public const string option_push_buff = "option_push_buff";
	public const string option_on = "option_on";
	public const string option_off = "option_off";
	public const string option_term = "option_term";
	public const string option_privercy = "option_privercy";
	public const string option_cafe = "option_cafe";
	public const string option_credit = "option_credit";
	public const string option_rate = "option_rate";
	public const string option_coupon = "option_coupon";
	public const string option_contact = "option_contact";
	public const string option_version = "option_version";
	public const string quit = "quit";
	public const string equip_set = "equip_set";
	public const string recall = "recall";
	public const string equip_not_sale = "equip_not_sale";
	public const string quest = "quest";
	public const string ranking = "ranking";
	public const string achievements = "achievements";
	public const string receive = "receive";
	public const string confirm = "confirm";
	public const string shop_coin_name = "shop_coin_name";
	public const string special_dia = "special_dia";
	public const string special_auto_scroll = "special_auto_scroll";
	public const string continue_quest = "continue_quest";
	public const string daily_quest = "daily_quest";
	public const string reward_quest_message = "reward_quest_message";
	/// <summary>
	/// Three push-message keys for coin, atk and cri, matching the coin, atk and cri stat suffixes
	/// used above.
	/// </summary>
	public const string push_message_coin = "push_message_coin";
	public const string push_message_atk = "push_message_atk";
	public const string push_message_cri = "push_message_cri";
	public const string crew_atk = "crew_atk";
	public const string tap_atk = "tap_atk";
	public const string critical = "critical";
	public const string coin_bonus = "coin_bonus";
	public const string information = "information";
	public const string equipment = "equipment";
	public const string mercenary = "mercenary";
	public const string dungeon = "dungeon";
	public const string over_limit = "over_limit";
	public const string collosseum = "collosseum";
	public const string pvp = "pvp";
	public const string set_mercenary = "set_mercenary";
	public const string increase_atk = "increase_atk";
	public const string need_level = "need_level";
	public const string current = "current";
	public const string select = "select";
	public const string evolution = "evolution";
	public const string ask_summon = "ask_summon";
	public const string ask_evolve = "ask_evolve";
	/// <summary>
	/// Four crew_check_ keys covering card, coin, level and badge.
	/// </summary>
	public const string crew_check_card = "crew_check_card";
	public const string crew_check_coin = "crew_check_coin";
	public const string crew_check_level = "crew_check_level";
	public const string crew_check_badge = "crew_check_badge";
	public const string player_summon_comment = "player_summon_comment";
	public const string buy_slot_title = "buy_slot_title";
	public const string buy_slot_message = "buy_slot_message";
	public const string no_available_crew = "no_available_crew";
	public const string impossible = "impossible";
	public const string boss_battle = "boss_battle";
	public const string boss_giveup = "boss_giveup";
	public const string do_equip = "do_equip";
	public const string equipped = "equipped";
	public const string party_bonus = "party_bonus";
	public const string none = "none";
	public const string equip_message = "equip_message";
	public const string bonus = "bonus";
	public const string catch_fairy = "catch_fairy";
	public const string chest_name = "chest_name";
	/// <summary>
	/// Chest keys come in name and desc pairs, one pair for coin and one for gem, under the shared
	/// chest_name key.
	/// </summary>
	public const string coin_chest_name = "coin_chest_name";
	public const string gem_chest_name = "gem_chest_name";
	public const string coin_chest_desc = "coin_chest_desc";
	public const string gem_chest_desc = "gem_chest_desc";
	public const string free_card_desc = "free_card_desc";
	public const string gem_card_desc = "gem_card_desc";
	public const string crew_card = "crew_card";
	public const string get_card = "get_card";
	public const string view_advertisement = "view_advertisement";
	public const string mine = "mine";
	/// <summary>
	/// Three numbered mine_desc keys, followed by three state keys: mine_ready, mine_digging and
	/// mine_complete.
	/// </summary>
	public const string mine_desc_1 = "mine_desc_1";
	public const string mine_desc_2 = "mine_desc_2";
	public const string mine_desc_3 = "mine_desc_3";
	public const string num_people = "num_people";
	public const string minute = "minute";
	public const string mine_ready = "mine_ready";
	public const string mine_digging = "mine_digging";
	public const string mine_complete = "mine_complete";
	public const string mine_title = "mine_title";
	public const string mine_time = "mine_time";
	public const string mine_need_crew_num = "mine_need_crew_num";
	public const string mine_entrance_cost = "mine_entrance_cost";
	public const string mine_giveup = "mine_giveup";
	public const string mine_start = "mine_start";
	public const string detail = "detail";
	/// <summary>
	/// Two recall reward keys plus a _num variant of the second, then keys for a stage shortfall
	/// and a confirmation prompt.
	/// </summary>
	public const string recall_reward1 = "recall_reward1";
	public const string recall_reward2 = "recall_reward2";
	public const string recall_reward2_num = "recall_reward2_num";
	public const string recall_not_enough_stage = "recall_not_enough_stage";
	public const string recall_ask = "recall_ask";
	public const string num = "num";
	public const string player_recall_ment = "player_recall_ment";
	/// <summary>
	/// Five rate_ keys: a title, a description and three choices (later, never and now). The never
	/// choice shares its word with PrefsKey.RateNever.
	/// </summary>
	public const string rate_title = "rate_title";
	public const string rate_desc = "rate_desc";
	public const string rate_later = "rate_later";
	public const string rate_never = "rate_never";
	public const string rate_now = "rate_now";
	/// <summary>
	/// Five restricted_ keys: an area, a message, and three follow-ups for recall, move and rate.
	/// </summary>
	public const string restricted_area = "restricted_area";
	public const string restricted_message = "restricted_message";
	public const string restricted_recall = "restricted_recall";
	public const string restricted_move = "restricted_move";
	public const string restricted_rate = "restricted_rate";
	public const string player_character_name = "player_character_name";
	public const string do_buy = "do_buy";
	/// <summary>
	/// Two numbered pairs: buff_time_1 and buff_time_2, then buff_type_1 and buff_type_2.
	/// </summary>
	public const string buff_time_1 = "buff_time_1";
	public const string buff_time_2 = "buff_time_2";
	public const string buff_type_1 = "buff_type_1";
	public const string buff_type_2 = "buff_type_2";
	public const string title_entrance = "title_entrance";
	/// <summary>
	/// The venice keys include name and desc pairs for normal and special. The VeniceDay and
	/// VeniceStartTime constants in PrefsKey share the venice word.
	/// </summary>
	public const string venice_shop = "venice_shop";
	public const string venice_message = "venice_message";
	public const string venice_normal_name = "venice_normal_name";
	public const string venice_normal_desc = "venice_normal_desc";
	public const string venice_special_name = "venice_special_name";
	public const string venice_special_desc = "venice_special_desc";
	public const string auto_attack = "auto_attack";
	public const string auto_attack_no_time = "auto_attack_no_time";
	public const string charge_shop = "charge_shop";
	public const string charge_ad_cool = "charge_ad_cool";
	public const string charge_ad_complete = "charge_ad_complete";
	public const string reinforce = "reinforce";
	public const string reinforce_name = "reinforce_name";
	public const string close = "close";
	public const string success_coupon = "success_coupon";
	public const string input_coupon = "input_coupon";
	public const string coupon_message = "coupon_message";
	/// <summary>
	/// Two load_state_ keys appear here, and a third, load_state_version_check, appears further
	/// down. Together they form a set of three.
	/// </summary>
	public const string load_state_login = "load_state_login";
	public const string load_state_load_achieve = "load_state_load_achieve";
	public const string receive_reward = "receive_reward";
	public const string ready_to_update = "ready_to_update";
	public const string coupon_error = "coupon_error";
	public const string rewarded = "rewarded";	
	public const string gem = "gem";
	public const string card_num = "card_num";	
	public const string badge = "badge";
	public const string fail_show_video_ad = "fail_show_video_ad";
	public const string success_buy_shop_item = "success_buy_shop_item";
	public const string fail_buy_shop_item = "fail_buy_shop_item";
	public const string need_update = "need_update";	
	public const string load_state_version_check = "load_state_version_check";
	public const string already_rewarded = "already_rewarded";	
	public const string network_error = "network_error";
	public const string arrow_char = "arrow_char";
	public const string new_version_release = "new_version_release";
	public const string bonus_popup_title = "bonus_popup_title";
	public const string bonus_popup_message = "bonus_popup_message";
	public const string enter_over_limit = "enter_over_limit";
	/// <summary>
	/// Three type_ keys (melee, range and magic) sit apart from the CrewType enum used in
	/// MonsterInfo. Nothing here links the keys to that enum.
	/// </summary>
	public const string type_melee = "type_melee";
	public const string type_range = "type_range";
	public const string type_magic = "type_magic";
	public const string over_limit_stage = "over_limit_stage";
	public const string rewarded_purchases = "rewarded_purchases";
	public const string used_potion = "used_potion";	
	public const string crazy_potion_warning = "crazy_potion_warning";
	public const string out_of_chance_limit = "out_of_chance_limit";
	public const string used_no_potion = "used_no_potion";	
	public const string party_bonus_popup_title = "party_bonus_popup_title";	
	public const string remove_wait_time = "remove_wait_time";
	public const string need_reward_over_limit = "need_reward_over_limit";	
	public const string remain_reward_over_limit = "remain_reward_over_limit";
	public const string star_char = "star_char";
	public const string skill_atk_up = "skill_atk_up";	
	public const string skill_cool_up = "skill_cool_up";	
	public const string forever_upgrade = "forever_upgrade";
	public const string set_effect = "set_effect";
	public const string crew_atk_speed = "crew_atk_speed";
	public const string save_data = "save_data";
	public const string success_save_data = "success_save_data";
	public const string fail_save_data = "fail_save_data";
	public const string save_data_message = "save_data_message";	
	/// <summary>
	/// Three stage entries, each with a name key and a desc key sharing the same number from 1 to
	/// 3.
	/// </summary>
	public const string over_limit_stage_name_1 = "over_limit_stage_name_1";	
	public const string over_limit_stage_name_2 = "over_limit_stage_name_2";
	public const string over_limit_stage_name_3 = "over_limit_stage_name_3";
	public const string over_limit_stage_desc_1 = "over_limit_stage_desc_1";
	public const string over_limit_stage_desc_2 = "over_limit_stage_desc_2";
	public const string over_limit_stage_desc_3 = "over_limit_stage_desc_3";
	public const string enter = "enter";
	public const string special_package_desc = "special_package_desc";
	public const string special_package = "special_package";
	public const string dont_show_today = "dont_show_today";
	public const string share_message = "share_message";
	public const string do_share = "do_share";
	public const string share_default_message = "share_default_message";
	/// <summary>
	/// An on and off pair for boss entry. UserData.isBossEnter defaults to true, and PrefsKey has a
	/// BossEnter constant.
	/// </summary>
	public const string boss_enter_on = "boss_enter_on";
	public const string boss_enter_off = "boss_enter_off";
	public const string cross_shock_desc = "cross_shock_desc";
	public const string cross_shock_title = "cross_shock_title";
	public const string google_login_fail = "google_login_fail";
	public const string load_server_data = "load_server_data";
	public const string load_server_data_message = "load_server_data_message";
	public const string restore = "restore";
	public const string select_language = "select_language";
	/// <summary>
	/// Only two language-name keys exist here, engilish and korean, although TextContents carries
	/// three language fields.
	/// </summary>
	public const string engilish = "engilish";
	public const string korean = "korean";
	public const string apply = "apply";
	public const string price = "price";
	public const string weekly_best_rank = "weekly_best_rank";
	public const string not_connect_gamecenter = "not_connect_gamecenter";
}

/// <summary>
/// Each value repeats its identifier. Inside this class, the name QuestData refers to the string
/// constant rather than the QuestData class in GameData.
/// </summary>
public class PrefsKey {
	public const string ViewIntro = "ViewIntro";
	public const string PlayerData = "PlayerData";
	public const string QuestData = "QuestData";
	/// <summary>
	/// Six Setting keys: one for locale and five that line up with the option_ keys in TextKey.
	/// </summary>
	public const string SettingLocale = "SettingLocale";
	public const string SettingBGM = "SettingBGM";
	public const string SettingEffect = "SettingEffect";
	public const string SettingPush = "SettingPush";
	public const string SettingPushCoin = "SettingPushCoin";
	public const string SettingPushBuff = "SettingPushBuff";
	public const string BonusStartTime = "BonusStartTime";
	public const string EquipNew = "EquipNew";
	public const string TomorrowSpecial = "TomorrowSpecial";
	public const string FirstPurchaseAlert = "FirstPurchaseAlert";
	/// <summary>
	/// Six Tutorial keys: OverLimit, Equip, Skill, Crew, Research and VIP. UserData separately
	/// holds a single tutorial flag.
	/// </summary>
	public const string TutorialOverLimit = "TutorialOverLimit";
	public const string TutorialEquip = "TutorialEquip";
	public const string TutorialSkill = "TutorialSkill";
	public const string TutorialCrew = "TutorialCrew";
	public const string TutorialResearch = "TutorialResearch";
	public const string TutorialVIP = "TutorialVIP";
	public const string RateNever = "RateNever";
	public const string VeniceDay = "VeniceDay";
	public const string VeniceStartTime = "VeniceStartTime";
	public const string AutoAdCharge = "AutoAdCharge";
	public const string PopupCheckDay = "PopupCheckDay";
	/// <summary>
	/// Shares its name with the UserData.isBossEnter field, which defaults to true.
	/// </summary>
	public const string BossEnter = "BossEnter";
}
