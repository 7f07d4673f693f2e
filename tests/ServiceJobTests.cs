using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 32 to 39: small popups, cross-promotion, pause and resume, back key, time buffs, the battle
// tutorial, Google Play sign-in and Game Center; and the time, version and idle-coin rules.
public class ServiceJobTests
{
	[Fact]
	public void Job32_RateShareRestrictedAndTooltipPopups()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		game.ChargeCoin(100000000);
		game.UpgradePlayerLevel(100);
		game.PlayerData.cleardStage = 28;
		BattleManager battle = TestHost.Restart();
		game = GameManager.Instance;
		CloseAll();

		// The game asks for a rating 600 s into play; "never" records the time and stops asking.
		Assert.True(Host.RunUntil(() => TestHost.Top() is RatePopup, 610f));
		((RatePopup)TestHost.Top()).OnNever();
		Assert.Equal(game.GetCurrentTime().ToString(), PlayerPrefs.GetString("RateNever"));
		Assert.False(game.CheckRate());
		CloseAll();

		// Share, opened as SetStage opens it on stage 101, 201... (the data ends at stage 100): the
		// share leaves the app, and the time sync on return pays 30 gems.
		SharePopup share = (SharePopup)UIManager.Instance.OpenPopup("share");
		TestHost.Run(1f);
		share.ClickShare();
		Assert.Single(AndroidSocialGate.Shares);
		int gem = game.PlayerData.gem;
		Engine.Pause(true);
		Engine.Pause(false);
		TestHost.Run(1f);
		Assert.Equal(gem + 30, game.PlayerData.gem);
		CloseAll();

		// The buff-type tooltip closes itself after 3 s.
		battle.OnBtnBuffType();
		Assert.IsType<MainTooltipPopup>(TestHost.Top());
		TestHost.Run(4f);
		Assert.Null(TestHost.Top());

		// Clearing the last stage opens the restricted notice and moves back 9 stages (a build
		// whose stages end at 30: the data's 100th boss is out of a test's reach).
		game.maxStage = 30;
		Assert.True(Host.RunUntil(() => { TestHost.Tap(battle); return TestHost.Top() is RestrictedPopup; }, 30f));
		((RestrictedPopup)TestHost.Top()).OnMove();
		TestHost.Run(2f);
		Assert.Null(TestHost.Top());
		Assert.Equal(21, battle.currentStageIndex);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job33_CrossPromotionListClickAndReward()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		CloseAll();
		battle.OnBtnCrossShock();
		TestHost.Run(1f);
		CrossShockPopup popup = (CrossShockPopup)TestHost.Top();
		CrossShockListItem[] items = popup.grid.GetComponentsInChildren<CrossShockListItem>();
		Assert.Equal(new[] { "Sky Runner", "Block Tower", "Deep Fisher" }, items.Select(i => i.nameLabel.text));

		items[1].OnClick();
		TestHost.Run(1f);
		Assert.Null(TestHost.Top());
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.blocktower", Application.openedURLs);

		// Back from the promoted game, the reward check pays 30 gems once.
		int gem = game.PlayerData.gem;
		Engine.Pause(true);
		Engine.Pause(false);
		TestHost.Run(1f);
		Assert.Equal(gem + 30, game.PlayerData.gem);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job34_PauseSavesAndSchedulesResumeCancelsAndChecksVersion()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		TestHost.Run(2f);
		game.ChargeCoin(4321);
		Engine.Pause(true);
		Assert.Equal(game.PlayerData.coin, Protocol.Instance.LoadLocalPlayerData().coin);
		Assert.NotEmpty(AndroidNotificationManager.Scheduled);
		int scheduled = AndroidNotificationManager.Scheduled.Count;

		int versionChecks = Servers.StandInServer.Requests.Count(r => r == "GET /api/version");
		Engine.Pause(false);
		TestHost.Run(1f);
		Assert.Empty(AndroidNotificationManager.Scheduled);
		Assert.Equal(scheduled, AndroidNotificationManager.Cancelled.Count);
		Assert.Equal(versionChecks + 1, Servers.StandInServer.Requests.Count(r => r == "GET /api/version"));
		Assert.True(game.versionPass);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job35_BackKeyClosesTopPopupThenAsksToQuit()
	{
		TestHost.Veteran();
		CloseAll();
		BattleManager.Instance.OnBtnQuest();
		TestHost.Run(1f);
		Assert.IsType<QuestPopup>(TestHost.Top());
		Input.SimulateKeyDown(KeyCode.Escape);
		TestHost.Run(1f);
		Assert.Null(TestHost.Top());

		Input.SimulateKeyDown(KeyCode.Escape);
		TestHost.Run(1f);
		MessagePopup quit = (MessagePopup)TestHost.Top();
		Assert.Equal(GameManager.Instance.GetText("quit"), quit.messageLabel.text);
		Assert.False(Application.quitRequested);
		quit.OnBtnYes();
		Assert.True(Application.quitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job36_TimeBuffAppliesInItsHour()
	{
		BattleManager battle = TestHost.Veteran();
		GameManager game = GameManager.Instance;
		// The server's time, handed on as Protocol hands on the api/time answer.
		DateTime today = Servers.StandInServer.Clock().Date;
		game.SetCurrentTime(today.AddHours(15).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.Null(game.currentTimeBuff);
		ulong atk = game.GetPlayerStatData().atk;

		// 12:00 to 14:00 is the attack buff (+50 %).
		game.SetCurrentTime(today.AddHours(12).AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.Equal(1, game.currentTimeBuff.id);
		LevelStatData buffed = game.GetPlayerStatData();
		Assert.Equal(50, buffed.atkBonus);
		Assert.Equal(atk + (ulong)(atk * 0.5f), buffed.atk);
		Assert.True(battle.timeBuffObj2.activeSelf);

		// 21:00 to 23:00 is the coin buff (+100 %).
		game.SetCurrentTime(today.AddHours(21).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.Equal(100, game.GetPlayerStatData().coinBonus);
		Assert.Equal(atk, game.GetPlayerStatData().atk);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job37_BattleTutorialStepsAdvanceThroughTheirHandlers()
	{
		TestHost.Fresh();
		BattleManager battle = TestHost.Boot();
		GameManager game = GameManager.Instance;
		TestHost.Run(3f);
		Advance("WAIT_FAIRY", battle.fairyObj.ClickFairy);
		Advance("INTRODUCE_FAIRY", Talk, true);
		Advance("READY_BATTLE", Talk, true);
		Advance("BATTLE", () => TestHost.Tap(battle), true);
		Assert.Equal(25, game.PlayerData.crewData["1"].cards);
		Advance("GET_CARD", Talk, true);
		CrewPage crewPage = (CrewPage)MainManager.Instance.currentMainPage;
		Advance("GET_CARD2", crewPage.grid.GetComponentsInChildren<CrewListItem>()[0].ClickItem);
		Advance("CREW_SUMMON", Talk, true);
		CrewInfoPopup info = (CrewInfoPopup)TestHost.Top();
		Advance("CREW_SUMMON_2", info.ClickUpgrade);
		Advance("CREW_SUMMON_3", info.ClickSummonEffect, true);
		Advance("CREW_SUMMON_4", info.ShowMain);
		Advance("CREW_SUMMON_5", info.Close);
		Assert.Equal((int)CrewGrade.GREEN, game.PlayerData.crewData["1"].grade);
		Advance("READY_BUY_SLOT", crewPage.slots[0].ClickItem);
		Assert.Equal(1, game.PlayerData.openedCrewSlot);
		Advance("SET_CREW", crewPage.slots[0].ClickItem);
		Advance("SET_CREW_2", () => TestHost.Top().GetComponentsInChildren<CrewAddListItem>()[0].Click());
		Assert.Equal(1, game.PlayerData.crewSlot["0"]);
		Advance("CREW_ATTACK", MainManager.Instance.OnInfoPage);
		Advance("LEVELUP_PLAYER", ((InfoPage)MainManager.Instance.currentMainPage).playerItem.ClickItem);
		Assert.Equal(2, game.PlayerData.level);
		Advance("SKILL_TAB", MainManager.Instance.OnSkillPage);
		Advance("BUY_SKILL", ((SkillPage)MainManager.Instance.currentMainPage).ClickLevelUp);
		Advance("SKILL", battle.skillButtons[0].ClickButton, true);
		Advance("EQUIP_TAB", MainManager.Instance.OnEquipPage);
		Advance("SELECT_EQUIP", ((EquipmentPage)MainManager.Instance.currentMainPage).slots[0].ClickEquip);
		Advance("SHOP_TAB", MainManager.Instance.OnShopPage);
		Advance("COMPLETE", Talk, true);
		Assert.True(game.PlayerData.tutorial);
		Assert.Null(TutorialManager.Instance);
		battle.FlyFairy();
		Assert.False(Host.RunUntil(() => battle.fairyObj.thumbIconObj.activeSelf, 2f), "the tutorial's thumb hint still blinks");

		// The next save keeps it (the game saves on quit): a second start has no tutorial.
		TestHost.Restart();
		Assert.True(GameManager.Instance.PlayerData.tutorial);
		Assert.Equal(1, GameManager.Instance.PlayerData.crewSlot["0"]);
		Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialManager>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job38_GooglePlaySignInRefusedQuits()
	{
		// A build with needLogin set signs in to Google Play, which refuses the licence.
		TestHost.Fresh();
		Host.Boot();
		GameManager.Instance.needLogin = true;
		Assert.True(Host.RunUntil(() => TestHost.Top() is MessagePopup, 30f));
		MessagePopup message = (MessagePopup)TestHost.Top();
		Assert.Equal(GameManager.Instance.GetText("google_login_fail"), message.messageLabel.text);
		Assert.Contains("Connect", GooglePlayConnection.Calls);
		Assert.NotEqual(LoadState.COMPLETE, GameManager.Instance.loadState);
		message.OnBtnYes();
		Assert.True(Application.quitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job39_GameCenterScoreReachesTheStandIn()
	{
		TestHost.Veteran();
		GCManager.Instance.Init();
		GCManager.Instance.SubmitScoreStage(12);
		TestHost.Run(1f);
		Assert.Contains(GameCenterManager.Calls, c => c.StartsWith("ReportScore ") && c.EndsWith(" 12"));
		Assert.Equal(12, GCManager.Instance.leaderboardOther.LocalPlayerScore);
		// The loaded board opens the ranking popup, which reads Google Play's board only.
		Assert.IsType<RankingPopup>(TestHost.Top());
	}

	[Fact]
	public void GetTodayRollsOverAt0600()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		game.SetCurrentTime("2024-03-10 05:59:59");
		Assert.Equal(new DateTime(2024, 3, 9).ToShortDateString(), game.GetToday());
		game.SetCurrentTime("2024-03-10 06:00:00");
		Assert.Equal(new DateTime(2024, 3, 10).ToShortDateString(), game.GetToday());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void VersionCheckPassesSameOrOlderServerVersionOnly()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		CloseAll();
		try
		{
			foreach (string older in new[] { "1.1.22", "1.0.99" })
			{
				Environment.SetEnvironmentVariable("GAME_VERSION", older);
				Protocol.Instance.VersionCheck();
				TestHost.Run(1f);
				Assert.True(game.versionPass, older);
			}
			Environment.SetEnvironmentVariable("GAME_VERSION", "1.1.23");
			Protocol.Instance.VersionCheck();
			TestHost.Run(1f);
			Assert.False(game.versionPass);
			MessagePopup message = (MessagePopup)TestHost.Top();
			Assert.Equal(game.GetText("new_version_release"), message.messageLabel.text);
			message.OnBtnYes();
			Assert.Contains("https://play.google.com/store/apps/details?id=com.example.app", Application.openedURLs);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_VERSION", null);
		}
	}

	[Fact]
	public void WaitRewardCoinNeedsAMinuteAndStopsAtSixHours()
	{
		TestHost.Veteran();
		GameManager game = GameManager.Instance;
		UserData player = game.PlayerData;
		player.crewData["1"].grade = 1;
		player.crewSlot["0"] = 1;
		long now = game.GetCurrentTime();

		// Under a minute gives nothing but is banked; the checkpoint is spent.
		player.waitCoinTime = 0;
		player.lastCoinTime = now - 30;
		Assert.Equal(0UL, game.GetWaitRewardCoin());
		Assert.Equal(30, player.waitCoinTime);
		Assert.Equal(0UL, game.GetWaitRewardCoin());
		player.lastCoinTime = now - 30;
		ulong minute = game.GetWaitRewardCoin();
		Assert.True(minute > 0);

		// Past six hours the bank stops at maxRewardTime.
		player.waitCoinTime = 0;
		player.lastCoinTime = now - 100000;
		Assert.Equal(minute * (GameManager.maxRewardTime / 60), game.GetWaitRewardCoin());
		Assert.Equal(GameManager.maxRewardTime, player.waitCoinTime);
		Assert.Empty(Engine.Exceptions);
	}

	static void CloseAll()
	{
		TestHost.Run(3f);
		TestHost.CloseAll();
	}

	// The tutorial's current step (private to TutorialManager).
	static string Step()
	{
		TutorialManager tutorial = TutorialManager.Instance;
		return tutorial == null ? "none" : typeof(TutorialManager).GetField("currentStep", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tutorial).ToString();
	}

	// At the given step, the handler (once, or each frame while the step holds) moves the tutorial on.
	static void Advance(string step, Action handler, bool everyFrame = false)
	{
		Assert.Equal(step, Step());
		handler();
		Assert.True(Host.RunUntil(() => {
			if (everyFrame && Step() == step)
				handler();
			return Step() != step;
		}, 30f), step + " did not advance");
		TestHost.Run(0.5f);
	}

	// A tap on the guide's balloon: the first shows the whole message, the next one answers it.
	static void Talk()
	{
		TutorialManager.Instance.guidePopup.balloon.ClickMessage();
	}

}
