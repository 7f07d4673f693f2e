using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 13 to 23: the main pages under the battle (info, crew, equipment, skill, shop), their
// popups and purchases, and the rules they rest on.
public class MainPageJobTests
{
	static GameManager Game { get { return GameManager.Instance; } }
	static UserData Player { get { return GameManager.Instance.PlayerData; } }

	static T Page<T>() where T : MainPage
	{
		return (T)MainManager.Instance.currentMainPage;
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		Transform t = parent.transform.Find(name);
		Assert.True(t != null, name + " not found");
		return t.GetComponent<T>();
	}

	static T Popup<T>() where T : Popup
	{
		return UIManager.Instance.GetCurrentPopup() as T;
	}

	static string Message()
	{
		MessagePopup popup = Popup<MessagePopup>();
		return popup != null ? popup.messageLabel.text : null;
	}

	// Closes the popups the job left open, as the player taps them away.
	// A summoned crew member, through the game's own cards, coins and summon.
	static void Summon(int id)
	{
		Game.ChargeCard(id, Game.crewSummonRequireCard);
		Game.ChargeCoin(Game.crewLevelStatModel[id][0].cost);
		Assert.True(Game.SummonCrew(Game.GetCrewData(id)));
		TestHost.CloseAll();
	}

	static void OpenSlots(int count)
	{
		while (Player.openedCrewSlot < count)
		{
			Game.ChargeCoin((ulong)Game.crewSlotRequireCoin[Player.openedCrewSlot]);
			Assert.True(Game.OpenSlot());
			TestHost.Run(1f);
		}
	}

	static List<int> BattleCrew()
	{
		return Object.FindObjectsOfType<CrewCharacter>().Select(c => c.crewId).ToList();
	}

	[Fact]
	public void Job13_HeroLevelUpChargesTheShownCost()
	{
		TestHost.Veteran();
		Game.ChargeCoin(1000000);
		InfoPage info = Page<InfoPage>();
		MainCharacterListItem hero = info.playerItem;

		// A single tap pays the cost on the item.
		string shown = hero.coinLabel.text;
		ulong coin = Player.coin;
		hero.ClickItem();
		Assert.Equal(2, Player.level);
		Assert.Equal(shown, Game.GetNumText(coin - Player.coin));

		// Holding the item opens the x1/x10/x50 window; each button pays what it shows.
		hero.PushItem();
		TestHost.Run(1.5f);
		hero.ReleaseItem();
		Assert.True(info.levelupObj.gameObject.activeSelf);
		var buttons = new (System.Action tap, UILabel label, int levels)[] {
			(info.Levelup1, info.levelupCostLabel1, 1), (info.Levelup10, info.levelupCostLabel10, 10), (info.Levelup100, info.levelupCostLabel100, 50) };
		foreach (var b in buttons)
		{
			int level = Player.level;
			shown = b.label.text;
			coin = Player.coin;
			b.tap();
			Assert.Equal(level + b.levels, Player.level);
			Assert.Equal(shown, Game.GetNumText(coin - Player.coin));
		}
		TestHost.Run(6f);
		Assert.False(info.levelupObj.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job14_CrewLevelUpChargesTheShownCost()
	{
		TestHost.Veteran();
		Summon(1);
		OpenSlots(1);
		Game.SetCrew(1);
		Game.ChargeCoin(100000);
		InfoPage info = Page<InfoPage>();
		MainCharacterListItem item = info.crewItems[0];

		string shown = item.coinLabel.text;
		ulong coin = Player.coin;
		item.ClickItem();
		Assert.Equal(2, Game.GetCrewData(1).level);
		Assert.Equal(shown, Game.GetNumText(coin - Player.coin));
		Assert.Equal("2", item.levelLabel.text);
		// The fighting crew keeps its bonus against the monster's type (melee beats ranged).
		CrewCharacter fighter = Object.FindObjectsOfType<CrewCharacter>().First(c => c.crewId == 1);
		BattleManager.Instance.currentMonsterInfo.type = CrewType.RANGE;
		item.ClickItem();
		LevelStatData atk = (LevelStatData)typeof(CrewCharacter).GetField("atkData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fighter);
		Assert.Equal(Game.GetCrewStatData(1).atk, atk.atk);
		Assert.True(atk.atk > Game.GetCrewStatData(1, 3).atk);

		// The window for a crew member: x10.
		item.PushItem();
		TestHost.Run(1.5f);
		shown = info.levelupCostLabel10.text;
		coin = Player.coin;
		info.Levelup10();
		Assert.Equal(13, Game.GetCrewData(1).level);
		Assert.Equal(shown, Game.GetNumText(coin - Player.coin));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job15_OpenCrewSlotsFromTheInfoAndCrewPages()
	{
		TestHost.Veteran();
		int opened = Player.openedCrewSlot;
		Game.ChargeCoin(1000000);

		// The first locked item on the info page shows the price and opens on a tap.
		MainCharacterListItem locked = Page<InfoPage>().crewItems[opened];
		Assert.Equal(Game.GetNumText(Game.crewSlotRequireCoin[opened]), locked.coinLabel.text);
		ulong coin = Player.coin;
		locked.ClickItem();
		Assert.Equal(opened + 1, Player.openedCrewSlot);
		Assert.Equal((ulong)Game.crewSlotRequireCoin[opened], coin - Player.coin);
		TestHost.Run(1f);
		Assert.False(locked.lockSprite.gameObject.activeSelf);

		// The next one from the crew page.
		MainManager.Instance.OnCrewPage();
		CrewSlotListItem slot = Page<CrewPage>().slots[opened + 1];
		coin = Player.coin;
		slot.ClickItem();
		Assert.Equal(opened + 2, Player.openedCrewSlot);
		Assert.Equal((ulong)Game.crewSlotRequireCoin[opened + 1], coin - Player.coin);
		TestHost.Run(1f);
		Assert.False(slot.lockSprite.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job16_PlaceAndRemoveCrewWithPartyBuffs()
	{
		TestHost.Veteran();
		Summon(1);
		Summon(2);
		OpenSlots(2);
		InfoPage info = Page<InfoPage>();

		// An empty slot on the info page opens crew_add; picking a crew member places it.
		for (int slot = 0; slot < 2; slot++)
		{
			info.crewItems[slot].ClickItem();
			TestHost.Run(0.5f);
			CrewAddPopup add = Popup<CrewAddPopup>();
			Assert.NotNull(add);
			add.grid.transform.GetChild(0).GetComponent<CrewAddListItem>().Click();
			TestHost.Run(1f);
		}
		Assert.Equal(new[] { 1, 2 }, new[] { Player.crewSlot["0"], Player.crewSlot["1"] });
		Assert.Equal(new[] { 1, 2 }, BattleCrew().OrderBy(x => x));
		Assert.Contains(Game.partyBuffs, b => b.id == 1);
		Transform effects = BattleManager.Instance.stageManager.effectParent;
		Assert.NotNull(effects.Find("magic"));

		// A filled slot on the crew page takes it away again, with its skill animation.
		MainManager.Instance.OnCrewPage();
		Page<CrewPage>().slots[1].ClickItem();
		TestHost.Run(1f);
		Assert.Equal(0, Player.crewSlot["1"]);
		Assert.Equal(new[] { 1 }, BattleCrew());
		Assert.Null(effects.Find("magic"));
		Assert.Empty(Game.partyBuffs);

		// Back on the info page the emptied slot forgets its crew: holding it and pressing x1 on
		// the hero's open window levels no crew.
		MainManager.Instance.OnInfoPage();
		Game.ChargeCoin(1000000);
		int level = Game.GetCrewData(2).level;
		info.LevelupWindowPlayer(0f);
		info.crewItems[1].PushItem();
		TestHost.Run(1.5f);
		info.Levelup1();
		Assert.Equal(level, Game.GetCrewData(2).level);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job17_SummonEvolveAndSetCrewFromCrewInfo()
	{
		TestHost.Veteran();
		OpenSlots(1);
		const int id = 3;
		Game.ChargeCard(id, Game.crewSummonRequireCard);
		Game.ChargeCoin(Game.crewLevelStatModel[id][0].cost);
		MainManager.Instance.OnCrewPage();
		int index = Game.monsterModel.Keys.ToList().IndexOf(id);
		Child<CrewListItem>(Page<CrewPage>().grid, "crew_list_item_" + index).ClickItem();
		CrewInfoPopup info = Popup<CrewInfoPopup>();

		// Summon: the cards and the level-1 cost are charged.
		ulong coin = Player.coin;
		info.ClickUpgrade();
		Assert.Equal(1, Player.crewData[id.ToString()].grade);
		Assert.Equal(0, Player.crewData[id.ToString()].cards);
		Assert.Equal(Game.crewLevelStatModel[id][0].cost, coin - Player.coin);
		TestHost.Run(3f);

		// Evolve, back on the info view: cards, coins and badges.
		int badge = Game.GetCrewReinforRequireBadge(0);
		Game.ChargeCard(id, Game.crewReinforceRequireCard);
		Game.ChargeCoin(GameManager.crewReinforceRequireCoin);
		Game.ChargeBadge(badge);
		info.ShowMain();
		coin = Player.coin;
		int badges = Player.badge;
		info.ClickUpgrade();
		Assert.Equal(1, Player.crewData[id.ToString()].reinforce);
		Assert.Equal(0, Player.crewData[id.ToString()].cards);
		Assert.Equal(GameManager.crewReinforceRequireCoin, coin - Player.coin);
		Assert.Equal(badge, badges - Player.badge);
		TestHost.Run(3f);

		// Set: the crew member takes the open slot and the popup closes.
		info.ShowMain();
		info.ClickSetCrew();
		TestHost.Run(1f);
		Assert.Equal(id, Player.crewSlot["0"]);
		Assert.Contains(id, BattleCrew());
		Assert.Null(Popup<CrewInfoPopup>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job18_BuyEquipPreviewAndSetPopup()
	{
		TestHost.Veteran();
		Game.ChargeCoin(5000);
		ulong atk = Game.GetPlayerEquipStat().atk;
		MainManager.Instance.OnEquipPage();
		EquipmentPage page = Page<EquipmentPage>();

		// Buy the set-2 weapon, then yes to wearing it.
		ulong coin = Player.coin;
		Child<EquipmentListItem>(page.grid, "equip_list_item_2").ClickEquip();
		Assert.Contains(201, Player.hasEquip);
		Assert.Equal(5000UL, coin - Player.coin);
		Popup<MessagePopup>().OnBtnYes();
		TestHost.Run(2f);
		Assert.Equal(201, Player.currentEquipment["WEAPON"]);
		Assert.Equal(atk + 6, Game.GetPlayerEquipStat().atk);

		// Preview the set-3 weapon: only the "after" stats change.
		Child<EquipmentListItem>(page.grid, "equip_list_item_3").ClickIcon();
		Assert.Equal(201, Player.currentEquipment["WEAPON"]);
		Assert.NotEqual(page.atkLabelBefore.text, page.atkLabelAfter.text);

		// The set popup lists each set with its bonus.
		page.OnQuestion();
		TestHost.Run(1f);
		EquipmentSetPopup sets = Popup<EquipmentSetPopup>();
		sets.OnCharacter2();
		Assert.StartsWith(Game.GetEquipSetName(2), sets.nameLabel.text);
		Assert.Contains(string.Format(Game.GetText("crew_atk_speed"), 10), sets.nameLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job19_SkillLevelAttackAndCooldownUpgrades()
	{
		TestHost.Veteran();
		Game.ChargeCoin(100000);
		Assert.True(Game.UpgradePlayerLevel(9));
		Game.ChargeGem(100);
		MainManager.Instance.OnSkillPage();
		SkillPage page = Page<SkillPage>();

		// Skill 2 needs level 10; its level-up pays coins, then the gem upgrades.
		page.ClickSkill2();
		string shown = page.levelUpgradeBtn.costLabel.text;
		ulong coin = Player.coin;
		page.ClickLevelUp();
		SkillInfo info = Game.GetPlayerSkillInfo(2);
		Assert.Equal(1, info.level);
		Assert.Equal(shown, Game.GetNumText(coin - Player.coin));
		int gem = Player.gem;
		page.ClickAtkUp();
		Assert.Equal(1, info.atk);
		Assert.Equal(Game.skillUpgradeRequireGem[0], gem - Player.gem);
		gem = Player.gem;
		page.ClickCoolUp();
		Assert.Equal(1, info.cool);
		Assert.Equal(Game.skillUpgradeRequireGem[0], gem - Player.gem);
		Assert.Contains("Lv 1", page.skillNameLabel.text);
		TestHost.Run(2f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job20_ShopTabsItemsAndPotions()
	{
		TestHost.Veteran();
		Game.ChargeGem(100);
		Game.ChargeBadge(5);
		MainManager.Instance.OnShopPage();
		ShopPage page = Page<ShopPage>();
		// The top bar's coin shop button keeps the open shop.
		MainManager.Instance.OnCoinShop();
		Assert.Same(page, MainManager.Instance.currentMainPage);

		// Coin tab: one item for gems, one for badges.
		page.tabObjs.First(t => t.type == ShopType.COIN).ClickItem();
		Assert.Equal(ShopType.COIN, MainManager.Instance.currentShopType);
		ulong coin = Player.coin;
		int gem = Player.gem, badge = Player.badge;
		Child<ShopListItem>(page.grid, "shop_list_item_coin1").OnBuy();
		Assert.Equal(gem - 50, Player.gem);
		Assert.Equal(coin + 100000, Player.coin);
		TestHost.CloseAll();
		Child<ShopListItem>(page.grid, "shop_list_item_coin2").OnBuy();
		Assert.Equal(badge - 5, Player.badge);
		Assert.Equal(coin + 300000, Player.coin);
		TestHost.CloseAll();

		// Potion tab: the potion raises attack for a while and starts the wait.
		page.tabObjs.First(t => t.type == ShopType.POTION).ClickItem();
		ulong atk = Game.GetPlayerStatData().atk;
		ShopListItem potion = Child<ShopListItem>(page.grid, "shop_list_item_potion1");
		gem = Player.gem;
		potion.OnBuy();
		Assert.Equal(gem - 10, Player.gem);
		TestHost.Run(5f);
		Assert.InRange(Player.potionBuff, 20, 50);
		Assert.True(Game.GetPlayerStatData().atk > atk);
		Assert.True(Game.GetPotionRemainTime() > 0);
		TestHost.CloseAll();
		Assert.False(potion.btnEnableObj.activeSelf);

		// During the wait a second potion asks to pay 10 gems more.
		gem = Player.gem;
		potion.OnBuy();
		Assert.Equal(string.Format(Game.GetText("remove_wait_time"), 20), Message());
		Popup<MessagePopup>().OnBtnYes();
		Assert.Equal(gem - 20, Player.gem);

		// Every potion's wait is skipped for the gems its message offers, and nothing else is charged.
		ShopListItem small = Child<ShopListItem>(page.grid, "shop_list_item_potion3");
		int cost = Game.shopItemModel.First(d => d.id == "potion3").cost + 10;
		gem = Player.gem;
		coin = Player.coin;
		small.OnBuy();
		Assert.Equal(string.Format(Game.GetText("remove_wait_time"), cost), Message());
		Popup<MessagePopup>().OnBtnYes();
		Assert.Equal(gem - cost, Player.gem);
		Assert.Equal(coin, Player.coin);
		TestHost.Run(5f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job21_CashPurchasesFailUnpaidAndGrantWhenPaid()
	{
		// The special package the battle offers once a day at its start: paid, it grants its rewards.
		TestHost.Veteran();
		PlayerPrefs.DeleteKey("PopupCheckDay");
		BattleManager.Instance.OpenSpecialPopup();
		TestHost.Run(1f);
		SpecialPackagePopup special = Popup<SpecialPackagePopup>();
		// The offer shown is drawn at random; this one carries gems and auto time.
		ShopItemData package = Game.shopItemModel.First(s => s.type == ShopType.SPECIAL && s.packageRewards.Any(r => r.type == RewardType.AUTO_SCROLL));
		special.SetData(package);
		// Each cash row shows the store's price.
		Assert.Equal("$4.99", special.packagePriceLabel.text);
		int gem = Player.gem;
		int auto = Player.autoScroll;
		AndroidInAppPurchaseManager.AllowNextPurchaseForTest();
		special.ClickBuy();
		Assert.Equal(gem + (int)package.packageRewards.First(r => r.type == RewardType.GEM).amount, Player.gem);
		Assert.Equal(auto + (int)package.packageRewards.First(r => r.type == RewardType.AUTO_SCROLL).amount, Player.autoScroll);
		TestHost.CloseAll();

		// A shop gem item: unpaid, the fail message and nothing granted; paid, the gems.
		MainManager.Instance.OnShopPage();
		ShopPage page = Page<ShopPage>();
		page.tabObjs.First(t => t.type == ShopType.GEM).ClickItem();
		ShopListItem gems = Child<ShopListItem>(page.grid, "shop_list_item_gems1");
		Assert.Equal("$0.99", gems.costLabel.text);
		gem = Player.gem;
		gems.OnBuy();
		Assert.Equal(Game.GetText("fail_buy_shop_item"), Message());
		Assert.Equal(gem, Player.gem);
		TestHost.CloseAll();
		AndroidInAppPurchaseManager.AllowNextPurchaseForTest();
		gems.OnBuy();
		Assert.Equal(gem + 100, Player.gem);
		TestHost.CloseAll();

		// The Venice chest pays out 12 crew cards.
		int cards = Player.crewData.Values.Sum(c => c.cards);
		BattleManager.Instance.ClickVenice();
		TestHost.Run(1f);
		Assert.Equal("$1.99", Popup<VenicePopup>().normalBtnLabel.text);
		Assert.Equal("$9.99", Popup<VenicePopup>().specialBtnLabel.text);
		AndroidInAppPurchaseManager.AllowNextPurchaseForTest();
		Popup<VenicePopup>().OnCoinBtn();
		Assert.Equal(cards + 12, Player.crewData.Values.Sum(c => c.cards));
		Assert.True(Popup<VenicePopup>().rewardWindow.activeSelf);
		TestHost.Run(5f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job22_InfoCarouselAndPartyBonus()
	{
		TestHost.Veteran();
		Summon(1);
		Summon(2);
		OpenSlots(2);
		Game.SetCrew(1);
		Game.SetCrew(2);
		InfoPage info = Page<InfoPage>();
		string hero = info.infoTitleLabel.text;

		// Right steps to the first crew member's stats, left back to the hero.
		info.OnInfoRight();
		Assert.StartsWith(Game.GetText(Game.GetCrewData(1).name), info.infoTitleLabel.text);
		Assert.Contains(Game.GetNumText(Game.GetCrewStatData(1).atk), info.crewInfoItems[0].atkLabel.text);
		info.OnInfoRight();
		Assert.StartsWith(Game.GetText(Game.GetCrewData(2).name), info.infoTitleLabel.text);
		Assert.False(info.infoRightArrowObj.activeSelf);
		info.OnInfoLeft();
		info.OnInfoLeft();
		Assert.Equal(hero, info.infoTitleLabel.text);
		Assert.Equal(Game.GetText("party_name_1"), info.infoCrewBuffLabel.text);

		// The question mark lists every party with who is in it.
		info.OnInfoQuestion();
		TestHost.Run(1f);
		PartyBonusPopup popup = Popup<PartyBonusPopup>();
		PartyBonusListItem[] rows = popup.grid.GetComponentsInChildren<PartyBonusListItem>();
		Assert.Equal(Game.crewBuffSetList.Count, rows.Length);
		Assert.Equal(Game.GetText("party_name_1"), rows[0].nameLabel.text);
		Assert.False(rows[0].characterItems[0].disableObj.activeSelf);
		Assert.True(rows[1].characterItems[0].disableObj.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job23_MineTakesCoinAndCrewThenPaysGems()
	{
		TestHost.Veteran();
		Summon(1);
		Game.ChargeCoin(1000);
		Page<InfoPage>().OnMenuMine();
		TestHost.Run(1f);
		MinePopup mine = Popup<MinePopup>();
		MineListItem first = mine.mineGrid.GetComponentsInChildren<MineListItem>()[0];

		// Pick the first mine, add a crew member and start.
		first.OnClickBtn();
		mine.infoCrewGrid.GetComponentsInChildren<CrewAddListItem>()[0].Click();
		ulong coin = Player.coin;
		mine.StartMine();
		Assert.True(mine.viewWindow.activeSelf);
		Assert.Equal(Game.mineModel[0].cost, coin - Player.coin);
		Assert.True(Game.IsMiningCrew(1));
		Assert.Empty(Game.GetAvailableCrewList());

		// After the mine's time the finished mine pays its gems and frees the crew.
		int gem = Player.gem;
		for (int s = 0; s <= Game.mineModel[0].time + 1; s++)
			Engine.Frame(1f);
		TestHost.CloseAll();
		Page<InfoPage>().OnMenuMine();
		TestHost.Run(1f);
		Popup<MinePopup>().mineGrid.GetComponentsInChildren<MineListItem>()[0].OnClickBtn();
		Assert.Equal(gem + Game.mineModel[0].crew_num * (Game.mineModel[0].time / 3600), Player.gem);
		Assert.False(Game.IsMiningCrew(1));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LevelupWindowSumsMatchWhatIsChargedUpToTheTop()
	{
		TestHost.Veteran();
		int top = Game.playerLevelStatList.Count;
		Game.ChargeCoin(10000000000);
		Assert.True(Game.UpgradePlayerLevel(top - 3));
		InfoPage info = Page<InfoPage>();
		info.LevelupWindowPlayer(0f);

		// Two levels below the top, x10 and x50 both sell the two left, for the same sum.
		LevelupWindowData window = Game.GetPlayerNeedCoinLevelup();
		Assert.Equal(2, window.maxUpgrade);
		Assert.Equal(window.costs[1], window.costs[2]);
		Assert.Equal(Game.GetNumText(window.costs[1]), info.levelupCostLabel10.text);

		// x1 twice, the second time with one level left: together they cost that sum.
		ulong coin = Player.coin;
		for (int i = 0; i < 2; i++)
		{
			string shown = info.levelupCostLabel1.text;
			ulong before = Player.coin;
			info.Levelup1();
			Assert.Equal(shown, Game.GetNumText(before - Player.coin));
		}
		Assert.Equal(top, Player.level);
		Assert.Equal(window.costs[1], coin - Player.coin);

		// At the top nothing more is sold.
		coin = Player.coin;
		info.Levelup1();
		info.Levelup10();
		info.Levelup100();
		Assert.Equal(top, Player.level);
		Assert.Equal(coin, Player.coin);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ShopRefusesWhatThePlayerCannotPay()
	{
		TestHost.Veteran();
		MainManager.Instance.OnShopPage();
		ShopPage page = Page<ShopPage>();
		page.tabObjs.First(t => t.type == ShopType.COIN).ClickItem();
		ulong coin = Player.coin;

		Child<ShopListItem>(page.grid, "shop_list_item_coin1").OnBuy();
		Assert.Equal(Game.GetText("not_enough_dia"), Message());
		TestHost.CloseAll();
		Child<ShopListItem>(page.grid, "shop_list_item_coin2").OnBuy();
		Assert.Equal(Game.GetText("not_enough_badge"), Message());
		TestHost.CloseAll();
		Assert.Equal(coin, Player.coin);

		page.tabObjs.First(t => t.type == ShopType.AUTO_SCROLL).ClickItem();
		int auto = Player.autoScroll;
		Child<ShopListItem>(page.grid, "shop_list_item_auto2").OnBuy();
		Assert.Equal(Game.GetText("not_enough_coin"), Message());
		Assert.Equal(auto, Player.autoScroll);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GetNumTextShortensLargeNumbers()
	{
		TestHost.Fresh();
		Assert.Equal("999,999", Game.GetNumText(999999));
		Assert.Equal("1.235M", Game.GetNumText(1234567));
		Assert.Equal("12.35B", Game.GetNumText(12345678901UL));
		Assert.Equal("123.5T", Game.GetNumText(123456789012345UL));
		Assert.Equal("1,000,000,000,000,000", Game.GetNumText(1000000000000000UL));
	}
}
