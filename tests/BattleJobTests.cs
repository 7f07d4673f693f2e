using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 3 to 12: the battle, from taps, skills, crew and auto to the boss, fairy, idle coin,
// card drops and the stage-clear bonus.
public class BattleJobTests
{
	[Fact]
	public void Job03_TapsHurtTheMonsterCreditCoinsAndMoveToTheNextStage()
	{
		BattleManager battle = TestHost.Veteran();
		UserData player = GameManager.Instance.PlayerData;
		ulong coin = player.coin;
		TestHost.Tap(battle);
		TestHost.Run(0.5f);
		Assert.True(battle.monsterHpGauge.fillAmount < 1f, "the tap did not hurt the monster");
		TestHost.Run(3f);
		Assert.True(player.coin > coin, "the hit dropped no coins");

		Assert.True(TapUntil(battle, () => battle.currentStageIndex == 2, 30f), "stage 1 was not cleared");
		Assert.Equal(1, player.cleardStage);
		TestHost.Run(2f);
		Assert.Equal(1, Protocol.Instance.LoadLocalPlayerData().cleardStage);

		// A hit layer with a delay plays once the delay is over.
		AttackEffect hit = battle.playerCharacter.attackList[0].effect;
		hit.effects[0].delay = 0.3f;
		hit.Play();
		Assert.True(Host.RunUntil(() => hit.effects[0].ani.isPlaying, 1f), "the delayed layer did not play");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job04_BossEntryToggleTimeOverRetryAndWin()
	{
		// Stage 9 cleared, a hero strong enough to kill with one blow; play resumes at 1.
		BattleManager battle = TestHost.Veteran(p => { p.cleardStage = 9; p.level = 100; });
		UserData player = GameManager.Instance.PlayerData;
		Assert.Equal(1, battle.currentStageIndex);

		// Boss entry off: clearing stage 9 loops back to the block start and marks the boss failed.
		battle.OnBossEnterOnOff();
		Assert.False(player.isBossEnter);
		Assert.True(TapUntil(battle, () => player.failBoss, 30f), "boss entry off did not loop back");
		Assert.Equal(1, battle.currentStageIndex);
		Assert.True(battle.bossBattleBtnObj.activeSelf);

		// Retry: the boss stage with its timer; the time runs out and play goes back 9 stages.
		battle.StartBossBattle();
		Assert.Equal(10, battle.currentStageIndex);
		Assert.True(battle.remainTimeObj.activeSelf);
		Assert.True(Host.RunUntil(() => battle.currentStageIndex == 1, 35f), "the boss timer did not run out");
		Assert.True(player.failBoss);

		// Entry on again, retry and win: the next block, the boss no longer failed, a gem.
		battle.OnBossEnterOnOff();
		Assert.True(player.isBossEnter);
		battle.StartBossBattle();
		int gem = player.gem;
		UnityEngine.Random.InitState(1);	// fixes the clear-gem roll (a gem 99 times in 100)
		Assert.True(TapUntil(battle, () => battle.currentStageIndex == 11, 10f), "the boss was not beaten");
		TestHost.Run(5f);
		Assert.Equal(10, player.cleardStage);
		Assert.False(player.failBoss);
		Assert.Equal(gem + 1, player.gem);

		// The next boss's screen shot replaces this one, which is freed.
		Texture2D shot = battle.shareTexture;
		Assert.NotNull(shot);
		battle.StartBossBattle();
		Assert.True(TapUntil(battle, () => battle.currentStageIndex == 21, 10f), "the second boss was not beaten");
		TestHost.Run(1f);
		Assert.True(shot == null, "the first screen shot was not destroyed");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job05_QuickTapsStartFeverThatEnds()
	{
		BattleManager battle = TestHost.Veteran();
		Assert.True(TapUntil(battle, () => battle.isFever, 5f, rapid: true), "the gauge did not fill");
		Assert.True(battle.feverMeter.feverObj.activeSelf);
		Assert.True(Host.RunUntil(() => !battle.isFever, battle.feverDuration + 1f), "fever did not end");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job06_SkillHitsTheMonsterAndStartsItsCooldown()
	{
		BattleManager battle = TestHost.Veteran();
		Assert.True(GameManager.Instance.LevelUpSkill(1));
		SkillButton button = battle.skillButtons[0];
		TestHost.Run(11f);
		Assert.True(button.iconActive.gameObject.activeSelf, "the skill is not ready");

		// Skill 1 (50 damage) kills stage 1's monster (20 hp); the cooldown count shows.
		button.ClickButton();
		Assert.Equal(CharacterState.SKILL, battle.playerCharacter.state);
		TestHost.Run(1.5f);
		Assert.Equal(2, battle.currentStageIndex);
		Assert.False(button.iconActive.gameObject.activeSelf);
		Assert.True(button.label.gameObject.activeSelf);

		// While it cools down, the button does nothing.
		button.ClickButton();
		Assert.Equal(CharacterState.WAIT, battle.playerCharacter.state);

		// An effect that starts inactive plays at once, before its first frame.
		GameObject holder = new GameObject("rain");
		holder.SetActive(false);
		AttackEffect rain = holder.AddComponent<AttackEffect>();
		rain.effects = new HitEffect[0];
		rain.flyObjList = battle.playerCharacter.skillList[3].skillEffect.flyObjList;
		rain.Play();
		Assert.True(rain.flyObjList.All(d => d.gameObject.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job07_CrewInASlotAttacksWithoutTaps()
	{
		BattleManager battle = TestHost.Veteran(p => { p.openedCrewSlot = 1; p.crewSlot["0"] = 1; });
		ulong coin = GameManager.Instance.PlayerData.coin;
		Assert.True(Host.RunUntil(() => battle.monsterHpGauge.fillAmount < 1f, 10f), "the crew did not attack");
		Assert.Equal(CharacterState.WAIT, battle.playerCharacter.state);
		TestHost.Run(4f);
		Assert.True(GameManager.Instance.PlayerData.coin > coin);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job08_AutoWithNoTimeOpensChargeAutoTheAdAddsTimeThenCooldown()
	{
		BattleManager battle = TestHost.Veteran();
		UserData player = GameManager.Instance.PlayerData;
		Assert.True(battle.newObjAuto.activeSelf);
		battle.OnAuto();
		ChargeAutoPopup charge = Opened<ChargeAutoPopup>();
		Assert.False(battle.isAutoAttack);
		charge.OnBtnAd();
		Assert.True(Host.RunUntil(() => Opened<MessagePopup>() != null, 3f), "no ad reward message");
		Opened<MessagePopup>().OnBtnYes();
		Assert.Equal(900, player.autoScroll);
		Assert.Single(UnityEngine.Advertisements.Advertisement.Shown);

		// Auto attacks on its own in fever and spends a second of auto time each second.
		TestHost.Run(1f);
		battle.OnAuto();
		Assert.True(battle.isAutoAttack && battle.isFever);
		TestHost.Run(10f);
		Assert.InRange(player.autoScroll, 885, 892);
		Assert.True(battle.currentStageIndex > 1 || battle.monsterHpGauge.fillAmount < 1f);

		// Spent: auto ends. The player leaves and comes back: the game takes the server's clock again
		// (the host runs faster than the wall clock), so the ad's 15-minute cooldown still runs.
		Assert.True(Host.RunUntil(() => !battle.isAutoAttack, 1000f), "auto time was not spent");
		Engine.Pause(true);
		Engine.Pause(false);
		TestHost.Run(1f);
		battle.OnAuto();
		charge = Opened<ChargeAutoPopup>();
		TestHost.Run(1f);
		Assert.Equal("popup button_01", charge.btnAdSprite.spriteName);
		Assert.True(GameManager.Instance.GetAutoChargeRemainTime() > 0);
		Assert.NotEqual(GameManager.Instance.GetText("view_advertisement"), charge.btnAdLabel.text);
		Assert.False(battle.newObjAuto.activeSelf);
		charge.OnBtnAd();
		Assert.Single(UnityEngine.Advertisements.Advertisement.Shown);
		charge.OnBtnShop();
		TestHost.Run(1f);
		Assert.IsType<ShopPage>(MainManager.Instance.currentMainPage);
		Assert.Equal(ShopType.AUTO_SCROLL, MainManager.Instance.currentShopType);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job09_FairyGivesGemsAndMoreAfterTheAdOrOpensVenice()
	{
		BattleManager battle = TestHost.Veteran();
		UserData player = GameManager.Instance.PlayerData;
		PlayerPrefs.SetString("VeniceDay", GameManager.Instance.GetToday());
		Assert.True(Host.RunUntil(() => battle.fairyObj.gameObject.activeSelf, battle.fairyTerm + 5f), "the fairy did not fly");

		// 3 gems at this stage: a third now, twice that after the video.
		int gem = player.gem;
		battle.fairyObj.ClickFairy();
		Opened<MessagePopup>().OnBtnYes();
		TestHost.Run(5f);
		Assert.Equal(gem + 3, player.gem);
		Assert.Single(UnityEngine.Advertisements.Advertisement.Shown);

		// Once a day the fairy may instead call the wandering shop (30% a catch); either way it flies again.
		PlayerPrefs.DeleteKey("VeniceDay");
		for (int i = 0; i < 40 && !PlayerPrefs.HasKey("VeniceDay"); i++)
		{
			battle.CancelInvoke("FlyFairy");
			battle.fairyObj.ClickFairy();
			if (!PlayerPrefs.HasKey("VeniceDay"))
				Opened<MessagePopup>().OnBtnNo();
			TestHost.Run(1f);
		}
		Opened<MessagePopup>().OnBtnYes();
		Assert.NotNull(Opened<VenicePopup>());
		Assert.True(battle.veniceBtnObj.activeSelf);
		Assert.True(battle.IsInvoking("FlyFairy"), "the fairy will not fly again");
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job10_IdleCoinAfterTimeAwayIsCollected()
	{
		BattleManager battle = TestHost.Veteran(p => { p.openedCrewSlot = 1; p.crewSlot["0"] = 1; });
		UserData player = GameManager.Instance.PlayerData;
		Assert.False(battle.btnRewardWaitCoinObj.activeSelf);

		// The player leaves (the game saves its coin time); back, the server's clock says 7 hours passed.
		Engine.Pause(true);
		DateTime later = new DateTime(1970, 1, 1).AddSeconds(GameManager.Instance.GetCurrentTime() + 7 * 3600);
		GameManager.Instance.SetCurrentTime(later.ToString("yyyy-MM-dd HH:mm:ss"));
		Engine.Pause(false);
		Assert.True(battle.btnRewardWaitCoinObj.activeSelf);
		Assert.Equal(6 * 3600, player.waitCoinTime);

		// Crew 1 at level 1 earns 2 a second; the reward is 2 × 21600 / 4 (the crew's hits add a few).
		ulong coin = player.coin;
		battle.OnClickWaitCoin();
		Assert.False(battle.btnRewardWaitCoinObj.activeSelf);
		Assert.Equal(0, player.waitCoinTime);
		TestHost.Run(5f);
		Assert.InRange(player.coin - coin, 10800UL, 10900UL);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job11_KillsDropCrewCards()
	{
		BattleManager battle = TestHost.Veteran(p => p.level = 100);
		UserData player = GameManager.Instance.PlayerData;
		Dictionary<string, int> cards = player.crewData.ToDictionary(c => c.Key, c => c.Value.cards);
		Assert.True(TapUntil(battle, () => Cards(player) > cards.Values.Sum(), 60f), "no card dropped");

		// One card, of the crew the killed monster stands for.
		string crew = GameManager.Instance.stageModel[player.cleardStage].object_id.ToString();
		Assert.Equal(cards.Values.Sum() + 1, Cards(player));
		Assert.Equal((cards.ContainsKey(crew) ? cards[crew] : 0) + 1, player.crewData[crew].cards);
		Assert.True(battle.cardObject.gameObject.activeSelf);

		// The card falls downTarget from the top of its rise.
		Transform card = battle.cardObject.transform;
		float top = card.localPosition.y;
		Host.RunUntil(() => { top = Math.Max(top, card.localPosition.y); return false; }, 1.5f);
		Assert.Equal(top + battle.cardObject.downTarget, card.localPosition.y, 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job12_FirstClearOfABonusStageOffersRewards()
	{
		BattleManager battle = TestHost.Veteran(p => p.cleardStage = 4);
		UserData player = GameManager.Instance.PlayerData;
		Assert.Equal(5, battle.currentStageIndex);
		Assert.True(TapUntil(battle, () => Opened<BonusPopup>() != null, 30f), "no bonus popup");

		// Stage 5's rewards: 5 cards of crew 2, 5000 coins or 10 gems; the third is taken.
		BonusPopup bonus = Opened<BonusPopup>();
		Assert.True(bonus.rewardObjs.All(o => o.activeSelf));
		int gem = player.gem;
		bonus.OnRewardClick3();
		Assert.Equal(gem + 10, player.gem);
		Assert.NotNull(Opened<MessagePopup>());
		Assert.Equal(player.gem, Protocol.Instance.LoadLocalPlayerData().gem);
		Assert.Empty(Engine.Exceptions);
	}

	// Taps until done() holds, each time the hero is ready (rapid: every frame); tells whether it did in time.
	static bool TapUntil(BattleManager battle, Func<bool> done, float maxSeconds, bool rapid = false)
	{
		return Host.RunUntil(() => {
			if (!done() && (rapid || battle.playerCharacter.state == CharacterState.WAIT))
				TestHost.Tap(battle);
			return done();
		}, maxSeconds);
	}

	static int Cards(UserData player)
	{
		return player.crewData.Values.Sum(c => c.cards);
	}

	static T Opened<T>() where T : Popup
	{
		return UIManager.Instance.GetCurrentPopup() as T;
	}
}
