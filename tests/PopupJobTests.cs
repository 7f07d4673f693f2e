using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 24 to 31: quests, chest, recall, over-limit, ranking, options, server save/load, coupon.
public class PopupJobTests
{
	[Fact]
	public void Job24_QuestsProgressRewardAndResetAt0600()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		// The coin pays for ten player levels, and level 10 is what fills the daily level-up gauge
		// to "10 / 10" and later brings up the player_level_10 row.
		game.ChargeCoin(1000000);
		game.UpgradePlayerLevel(10);
		battle.OnBtnQuest();
		TestHost.Run(1f);
		// Assert.IsType checks the current popup and also returns it cast, so a wrong popup fails
		// here rather than at a later member access.
		QuestPopup popup = Assert.IsType<QuestPopup>(UIManager.Instance.GetCurrentPopup());
		QuestListItem login = Item(popup, "quest_name_daily_login");
		Assert.Equal("1 / 1", login.gaugeNumLabel.text);
		Assert.Equal("10 / 10", Item(popup, "quest_name_daily_levelup").gaugeNumLabel.text);

		int gem = game.PlayerData.gem;
		login.ClickReward();
		TestHost.Run(1f);
		// Claiming the daily login pays exactly 5 gems, measured against the snapshot taken just
		// before the click.
		Assert.Equal(gem + 5, game.PlayerData.gem);
		Assert.Contains("daily_login", game.PlayerData.rewardedAchieves);
		CloseMessage();
		// A claimed row is no longer among the active items, so Item returns null for it.
		Assert.Null(Item(popup, "quest_name_daily_login"));

		popup.OnContinue();
		TestHost.Run(1f);
		Assert.NotNull(Item(popup, "quest_name_player_level_10"));

		// The next server sync at 06:00 the next day starts a new daily round.
		NextGameDay(6);
		// After the sync the daily round starts again: the login claim is forgotten and level-up
		// steps are back to 0. The login quest is unlocked again right after the sync, with no
		// other action.
		Assert.DoesNotContain("daily_login", game.PlayerData.rewardedAchieves);
		// GetQuestList(true) holds the daily ids and GetQuestList(false) the continuing ones, as
		// the Quest, Open and Done helpers use them.
		QuestData levelup = game.GetQuestList(true).Find(q => q.id == "daily_levelup");
		Assert.Equal(0, levelup.currentSteps);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, game.GetQuestList(true).Find(q => q.id == "daily_login").state);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job25_ChestRewardsCooldownsAndGemCharge()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		battle.OnBtnChest();
		TestHost.Run(1f);
		ChestPopup chest = Assert.IsType<ChestPopup>(UIManager.Instance.GetCurrentPopup());

		ulong coin = game.PlayerData.coin;
		chest.OnCoinBtn();
		TestHost.Run(3f);
		Assert.True(game.PlayerData.coin > coin);
		Assert.True(chest.rewardWindow.activeSelf);
		chest.OnConfirm();
		// The 10-second margin allows for the simulated seconds that pass between the claim and
		// this check.
		Assert.InRange(game.GetFreeCoinRemainTime(), GameManager.freeCoinTerm - 10, GameManager.freeCoinTerm);
		// The coin button shows the cooldown, formatted by GetMinSecString, instead of its normal
		// label.
		Assert.Equal(game.GetMinSecString(game.GetFreeCoinRemainTime()), chest.coinBtnLabel.text);
		coin = game.PlayerData.coin;
		chest.OnCoinBtn();
		TestHost.Run(3f);
		// A press during the cooldown pays nothing.
		Assert.Equal(coin, game.PlayerData.coin);

		int gem = game.PlayerData.gem;
		chest.OnGemBtn();
		TestHost.Run(3f);
		Assert.True(game.PlayerData.gem > gem);
		chest.OnConfirm();
		Assert.InRange(game.GetFreeGemRemainTime(), GameManager.freeGemTerm - 10, GameManager.freeGemTerm);

		int cards = Cards();
		chest.OnFreeCardBtn();
		TestHost.Run(3f);
		Assert.Equal(cards + 1, Cards());
		chest.OnConfirm();
		Assert.InRange(game.GetFreeCardRemainTime(), GameManager.freeCardTerm - 10, GameManager.freeCardTerm);

		// Charging exactly the price makes the paid draw affordable whatever the starting gems, so
		// the gem drop equals crewCardGem.
		game.ChargeGem(game.crewCardGem);
		gem = game.PlayerData.gem;
		chest.OnGemCardBtn();
		TestHost.Run(5f);
		Assert.Equal(gem - game.crewCardGem, game.PlayerData.gem);
		// The free card adds 1 and the paid draw 10, so the count is cards + 11.
		Assert.Equal(cards + 11, Cards());
		// Four chest claims paid out above, but the daily chest count stops at 3 steps, the same
		// cap QuestProgressDailyTypes shows.
		Assert.Equal(3, game.GetQuestList(true).Find(q => q.id == "daily_chest").currentSteps);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job26_RecallSendsBackToStage1WithBadgesAndCoins()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		OwnCrew(1);
		// Stage 100 is the amount that the bonus helpers below are asked about.
		game.PlayerData.cleardStage = 100;
		int badge = game.PlayerData.badge;
		battle.OnBtnRecall();
		TestHost.Run(1f);
		RecallPopup recall = Assert.IsType<RecallPopup>(UIManager.Instance.GetCurrentPopup());
		Assert.True(recall.recallObj.activeSelf);
		recall.OnRecall();
		TestHost.Run(3f);
		// The recall needs both calls, with frames run after each, before the reward popup
		// appears.
		recall.OnRecallComplete();
		TestHost.Run(4f);

		RecallRewardPopup reward = Assert.IsType<RecallRewardPopup>(UIManager.Instance.GetCurrentPopup());
		Assert.Equal(1, battle.currentStageIndex);
		Assert.Equal(0, game.PlayerData.cleardStage);
		Assert.Equal(1, game.PlayerData.level);
		Assert.Equal(1, game.PlayerData.recall);
		Assert.Equal(badge + game.GetRecallBonusBadge(100), game.PlayerData.badge);
		// The coin equals the bonus alone, so the recall zeroes coin before paying. Badges, by
		// contrast, are kept and the bonus is added to them.
		Assert.Equal((ulong)game.GetRecallBonusCoin(100), game.PlayerData.coin);
		reward.OnConfirm();
		TestHost.Run(2f);
		Assert.Null(UIManager.Instance.GetCurrentPopup());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job27_OverLimitEnterClearRewardExit()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		PlayerPrefs.SetInt("TutorialOverLimit", 1);
		game.ChargeCoin(100000000000);
		// UpgradePlayerLevel returns whether the levels were bought, and the large coin charge
		// makes 109 levels affordable.
		Assert.True(game.UpgradePlayerLevel(109));
		((InfoPage)MainManager.Instance.currentMainPage).OnOverLimit();
		TestHost.Run(1f);
		Assert.IsType<OverLimitPopup>(UIManager.Instance.GetCurrentPopup()).ClickStage1();
		TestHost.Run(2f);
		Assert.True(battle.isOverLimit);
		OverLimitPage page = Assert.IsType<OverLimitPage>(MainManager.Instance.currentMainPage);

		page.OnStart();
		TestHost.Run(4f);
		Assert.Equal(1, game.PlayerData.enterLimit);
		// The tap loop stops as soon as 4 stages are cleared or 25 simulated seconds pass, and on
		// failure the message gives the count reached.
		Assert.True(Host.RunUntil(() => { TestHost.Tap(battle); return game.GetOverLimitProgressData().cleard >= 4; }, 25f), "cleared " + game.GetOverLimitProgressData().cleard);
		TestHost.Run(30f);
		// Thirty more seconds with no taps leave the count at exactly 4.
		Assert.Equal(4, game.GetOverLimitProgressData().cleard);

		page.OnGiveup();
		TestHost.Run(1f);
		// Giving up with rewards still unclaimed only shows this message and keeps the over-limit
		// mode on.
		Assert.Equal(game.GetText("remain_reward_over_limit"), CloseMessage());
		Assert.True(battle.isOverLimit);
		ulong coin = game.PlayerData.coin;
		int cards = Cards();
		for (int i = 0; i < 4; i++)
		{
			page.listItems[i].ClickReward();
			TestHost.Run(1f);
			CloseMessage();
		}
		// Across the four rewards the totals are 40,000 coin and 3 cards. OrderBy below makes the
		// check ignore the order the rewards were recorded in.
		Assert.Equal(coin + 10000 + 30000, game.PlayerData.coin);
		Assert.Equal(cards + 1 + 2, Cards());
		Assert.Equal(new[] { 1, 2, 3, 4 }, game.GetOverLimitProgressData().rewarded.OrderBy(n => n));

		// The second give-up, with everything claimed, leaves over-limit, returns to the info page
		// and sets a monster for the normal battle.
		page.OnGiveup();
		TestHost.Run(3f);
		Assert.False(battle.isOverLimit);
		Assert.IsType<InfoPage>(MainManager.Instance.currentMainPage);
		Assert.NotNull(battle.currentMonsterInfo);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job28_RankingSubmitsStageAndListsIt()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager.Instance.PlayerData.cleardStage = 25;
		battle.OnBtnRanking();
		TestHost.Run(1f);
		RankingPopup ranking = Assert.IsType<RankingPopup>(UIManager.Instance.GetCurrentPopup());
		GPScore mine = GPGSManager.Instance.stageLeaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.WEEK, GPCollectionType.GLOBAL);
		// Stage 25 cleared gives a leaderboard score of 26, one past the cleared stage.
		Assert.Equal(26, mine.LongScore);
		RankingListItem first = ranking.GetComponentsInChildren<RankingListItem>()[0];
		Assert.Equal(GooglePlayManager.Instance.player.name, first.nameLabel.text);
		Assert.Equal("26", first.scoreLabel.text);
		Assert.Equal("1", first.rankingLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job29_OptionsSoundPushTextsLanguageCafe()
	{
		TestHost.Veteran();
		MainManager.Instance.OnOption();
		TestHost.Run(1f);
		OptionPopup option = Assert.IsType<OptionPopup>(UIManager.Instance.GetCurrentPopup());
		int bgm = PlayerPrefs.GetInt("SettingBGM");
		option.OnBGM();
		// Each toggle flips the stored value between 0 and 1, and 1 means the source is enabled.
		// For example, stored 0 becomes 1 and the BGM source turns on.
		Assert.Equal(1 - bgm, PlayerPrefs.GetInt("SettingBGM"));
		Assert.Equal(bgm == 0, UIManager.Instance.bgmSource.enabled);
		int effect = PlayerPrefs.GetInt("SettingEffect");
		option.OnEffect();
		Assert.Equal(1 - effect, PlayerPrefs.GetInt("SettingEffect"));
		Assert.Equal(effect == 0, UIManager.Instance.efxSource.enabled);
		int push = PlayerPrefs.GetInt("SettingPush");
		option.OnPush();
		Assert.Equal(1 - push, PlayerPrefs.GetInt("SettingPush"));

		option.OnTerm();
		Assert.True(option.termObj.activeSelf);
		// All three texts share one window and its label, and the expected text is read straight
		// from the data files.
		Assert.Equal(DataText("term"), option.termMessageLabel.text);
		option.OnPrivercy();
		Assert.Equal(DataText("privercy"), option.termMessageLabel.text);
		option.OnCredit();
		Assert.Equal(DataText("credit"), option.termMessageLabel.text);
		option.CloseTerm();
		Assert.False(option.termObj.activeSelf);

		option.OnCafe();
		Assert.Single(Application.openedURLs);
		// Before the language change the cafe opens one URL and makes no GLink call. After
		// switching to Korean it opens a different URL and calls executeHome.
		Assert.Empty(GLink.Calls);
		option.OnLanguage();
		TestHost.Run(1f);
		LanguagePopup language = Assert.IsType<LanguagePopup>(UIManager.Instance.GetCurrentPopup());
		language.OnKorBtn();
		language.ClickApply();
		TestHost.Run(1f);
		Assert.Equal((int)Locale.KOR, PlayerPrefs.GetInt("SettingLocale"));
		// Applying the language keeps the options popup on top and relabels it in Korean without
		// reopening it.
		Assert.Same(option, UIManager.Instance.GetCurrentPopup());
		Assert.Equal("배경음", option.bgmLabel.text);
		option.OnCafe();
		Assert.Equal(2, Application.openedURLs.Distinct().Count());
		Assert.Contains("executeHome", GLink.Calls);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job30_SaveToServerAndLoadItBack()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		game.ChargeGem(123);
		int gem = game.PlayerData.gem;
		MainManager.Instance.OnOption();
		TestHost.Run(1f);
		OptionPopup option = Assert.IsType<OptionPopup>(UIManager.Instance.GetCurrentPopup());
		option.OnRate();
		TestHost.Run(1f);
		Assert.Equal(game.GetText("success_save_data"), CloseMessage());
		// The server keeps the save encrypted, so the test decrypts it and parses the JSON before
		// comparing gems.
		UserData saved = JsonFx.Json.JsonReader.Deserialize<UserData>(Protocol.Decrypt(Servers.StandInServer.Saves[game.PlayerId]));
		Assert.Equal(gem, saved.gem);

		game.ChargeGem(1000);
		option.OnRestore();
		TestHost.Run(1f);
		MessagePopup ask = Assert.IsType<MessagePopup>(UIManager.Instance.GetCurrentPopup());
		Assert.Equal(game.GetText("load_server_data_message"), ask.messageLabel.text);
		ask.OnBtnYes();
		TestHost.Run(3f);
		// The 1000 gems charged after the save are gone once the server copy is loaded back.
		Assert.Equal(gem, game.PlayerData.gem);
		Assert.Contains("GET /api/user/" + game.PlayerId, Servers.StandInServer.Requests);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job31_CouponRewardsCreditedOnce()
	{
		CouponInputPopup coupon = OpenCoupon();
		GameManager game = GameManager.Instance;
		ulong coin = game.PlayerData.coin;
		int gem = game.PlayerData.gem;
		Redeem(coupon, "WELCOME");
		Assert.StartsWith("Welcome gift!", CloseMessage());
		// The first use of the code pays 50,000 coin and 100 gems, and the second use below
		// changes neither total.
		Assert.Equal(coin + 50000, game.PlayerData.coin);
		Assert.Equal(gem + 100, game.PlayerData.gem);

		Redeem(coupon, "WELCOME");
		Assert.Equal("This coupon has already been used.", CloseMessage());
		Assert.Equal(coin + 50000, game.PlayerData.coin);
		Assert.Equal(gem + 100, game.PlayerData.gem);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CouponRefusedWhenEmptyOrUnknown()
	{
		CouponInputPopup coupon = OpenCoupon();
		GameManager game = GameManager.Instance;
		ulong coin = game.PlayerData.coin;
		int gem = game.PlayerData.gem;
		Redeem(coupon, "");
		Assert.Same(coupon, UIManager.Instance.GetCurrentPopup());
		// An empty code leaves the coupon window open and sends no coupon request at all.
		Assert.DoesNotContain(Servers.StandInServer.Requests, r => r.StartsWith("GET /api/coupon/"));

		Redeem(coupon, "NOSUCHCODE");
		Assert.Equal("This coupon code does not exist.", CloseMessage());

		// A release build keeps no debug command: the built-in code and the reset phrase are
		// asked of the server as coupons, and grant nothing or quit.
		Debug.isDebugBuild = false;
		try
		{
			Redeem(coupon, "!9173!/1/0/1000");
			Assert.Equal("This coupon code does not exist.", CloseMessage());
			Redeem(coupon, "reset player");
			Assert.Equal("This coupon code does not exist.", CloseMessage());
		}
		finally
		{
			// The finally restores the debug flag even if an assert fails, so the other tests run
			// as debug builds.
			Debug.isDebugBuild = true;
		}
		// Neither release-build code made the app ask to quit or changed coin or gems.
		Assert.False(Application.quitRequested);
		Assert.Equal(coin, game.PlayerData.coin);
		Assert.Equal(gem, game.PlayerData.gem);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RecallRefusedWhileOverLimitRewardsUnclaimed()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		OwnCrew(1);
		game.PlayerData.cleardStage = 100;
		game.GetOverLimitProgressData(0);
		// Marking over-limit stage 1 cleared without claiming its reward is what blocks the recall
		// below.
		game.CleardOverLimit(1);
		battle.OnBtnRecall();
		TestHost.Run(1f);
		RecallPopup recall = Assert.IsType<RecallPopup>(UIManager.Instance.GetCurrentPopup());
		recall.OnRecall();
		TestHost.Run(1f);
		Assert.Equal(game.GetText("need_reward_over_limit"), CloseMessage());
		Assert.True(recall.messageObj.activeSelf);
		// The refused recall leaves the cleared stage untouched at 100.
		Assert.Equal(100, game.PlayerData.cleardStage);

		game.RewardOverLimit(1);
		TestHost.Run(1f);
		CloseMessage();
		recall.OnRecall();
		// Once the reward is claimed, OnRecall goes on and hides the message object.
		Assert.False(recall.messageObj.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void QuestProgressDailyTypes()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		NextGameDay(7);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_login").state);
		game.UpdateQuest(QuestType.CHEST, 2, 0);
		Assert.Equal(2, Quest("daily_chest").currentSteps);
		Assert.Equal(GPAchievementState.STATE_REVEALED, Quest("daily_chest").state);
		game.UpdateQuest(QuestType.CHEST, 5, 0);
		// A count of 5 leaves the daily chest at 3 steps. The quest stays revealed below 3 and is
		// unlocked at 3.
		Assert.Equal(3, Quest("daily_chest").currentSteps);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_chest").state);
		game.UpdateQuest(QuestType.PLAYER_LEVELUP, 10, 0);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_levelup").state);
		game.UpdateQuest(QuestType.CREW_LEVELUP, 10, 0);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_crew_levelup").state);

		// The time-buff quest counts its own buff only; the last daily one completes the all-clear.
		game.UpdateQuest(QuestType.TIME_BUFF, 0, 2);
		Assert.Equal(GPAchievementState.STATE_REVEALED, Quest("daily_time_buff").state);
		Assert.Equal(GPAchievementState.STATE_REVEALED, Quest("daily_all_clear").state);
		game.UpdateQuest(QuestType.TIME_BUFF, 0, 1);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_time_buff").state);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, Quest("daily_all_clear").state);
		Assert.Empty(Engine.Exceptions);
	}

	// Continuing quests are Google Play achievements: progress is reported there and comes back.
	[Fact]
	public void QuestProgressContinuingTypes()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		foreach (string id in new[] { "kill_monster_100", "collect_crew_3", "crew_slot_3" })
			GooglePlayManager.Instance.AddAchievement(id, int.Parse(id.Substring(id.LastIndexOf('_') + 1)));
		// Each pair makes one call that leaves the quest revealed and one that unlocks it.
		// Depending on the type, either the second or the third argument carries the change.
		Open(QuestType.PLAYER_LEVEL, 9, 0);
		Done(QuestType.PLAYER_LEVEL, 10, 0);
		Open(QuestType.KILL_MONSTER, 99, 0);
		Done(QuestType.KILL_MONSTER, 100, 0);
		Open(QuestType.COLLECT_CREW, 2, 5);
		Done(QuestType.COLLECT_CREW, 3, 5);
		Open(QuestType.SKILL_LEVELUP, 1, 2);
		Done(QuestType.SKILL_LEVELUP, 1, 1);
		Open(QuestType.BUY_EQUIP, 0, 101);
		Done(QuestType.BUY_EQUIP, 0, 201);
		Open(QuestType.PARTY, 0, 2);
		Done(QuestType.PARTY, 0, 1);

		// Slot and recall quests count the player's own numbers.
		game.PlayerData.openedCrewSlot = 2;
		// The steps come from openedCrewSlot (2), not from the zero arguments.
		Assert.Equal(2, Open(QuestType.CREW_SLOT, 0, 0).currentSteps);
		game.PlayerData.openedCrewSlot = 3;
		Done(QuestType.CREW_SLOT, 0, 0);
		game.PlayerData.recall = 1;
		Done(QuestType.RECALL, 0, 0);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Updates the quest type and finds the first continuing quest of that type. It asserts the
	/// quest is revealed and returns it for further checks.
	/// </summary>
	static QuestData Open(QuestType type, int num, int target)
	{
		GameManager.Instance.UpdateQuest(type, num, target);
		QuestData quest = GameManager.Instance.GetQuestList(false).Find(q => q.type == type);
		Assert.Equal(GPAchievementState.STATE_REVEALED, quest.state);
		return quest;
	}

	static void Done(QuestType type, int num, int target)
	{
		GameManager.Instance.UpdateQuest(type, num, target);
		QuestData quest = GameManager.Instance.GetQuestList(false).Find(q => q.type == type);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, quest.state);
		// The unlock must also reach the Google Play achievement with the same id.
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, GooglePlayManager.Instance.GetAchievement(quest.id).State);
	}

	// A server time sync that lands at the given hour (no time buff before 12) of the next game day.
	static void NextGameDay(int hour)
	{
		DateTime next = Servers.StandInServer.Clock().Date.AddDays(1).AddHours(hour);
		GameManager.Instance.SetCurrentTime(next.ToString("yyyy-MM-dd HH:mm:ss"));
	}

	static QuestData Quest(string id)
	{
		// Looks in the daily list only and returns null when no quest has the id.
		return GameManager.Instance.GetQuestList(true).Find(q => q.id == id);
	}

	// The coupon window, opened from the options as the player does.
	static CouponInputPopup OpenCoupon()
	{
		// Every coupon test starts from a fresh veteran player, with one second of frames after
		// each popup opens.
		TestHost.Veteran();
		MainManager.Instance.OnOption();
		TestHost.Run(1f);
		Assert.IsType<OptionPopup>(UIManager.Instance.GetCurrentPopup()).OnCoupon();
		TestHost.Run(1f);
		return Assert.IsType<CouponInputPopup>(UIManager.Instance.GetCurrentPopup());
	}

	static void Redeem(CouponInputPopup coupon, string code)
	{
		// The code is placed in the input before confirming, and the caller reads the outcome
		// after the one second of frames.
		coupon.input.value = code;
		coupon.OnConfirmBtn();
		TestHost.Run(1f);
	}

	static string DataText(string name)
	{
		// The expected texts come from Resources/Data next to the test binaries, one .txt file per
		// name.
		return System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".txt"));
	}

	// A crew summoned through the game: cards and coin given first.
	static void OwnCrew(int id)
	{
		GameManager game = GameManager.Instance;
		game.ChargeCard(id, game.crewSummonRequireCard);
		game.ChargeCoin(1000000);
		// The crew is given exactly the required cards plus coin, and SummonCrew must report
		// success.
		Assert.True(game.SummonCrew(game.GetCrewData(id)));
	}

	static int Cards()
	{
		// The total is summed over every crew, so a draw counts wherever its card lands.
		return GameManager.Instance.PlayerData.crewData.Values.Sum(c => c.cards);
	}

	// The message shown last: it must be open; its confirm closes it.
	static string CloseMessage()
	{
		MessagePopup message = Assert.IsType<MessagePopup>(UIManager.Instance.GetCurrentPopup());
		// The text is read before Close so the caller can still compare it once the popup is gone.
		string text = message.messageLabel.text;
		message.Close();
		TestHost.Run(1f);
		return text;
	}

	static QuestListItem Item(QuestPopup popup, string nameKey)
	{
		string name = GameManager.Instance.GetText(nameKey);
		// Rows are matched by their localized name among active items only, and null is returned
		// when none matches.
		return popup.GetComponentsInChildren<QuestListItem>().FirstOrDefault(i => i.gameObject.activeSelf && i.nameLabel.text == name);
	}
}
