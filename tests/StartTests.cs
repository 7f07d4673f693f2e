using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1 and 2: the start, and a new player's first launch.
public class StartTests
{
	[Fact]
	public void Job01_StartReachesBattleAndASecondStartLoadsTheSave()
	{
		TestHost.Fresh();
		Host.Boot();
		Assert.True(Host.RunUntil(() => GameManager.Instance.loadState == LoadState.COMPLETE, 60f));
		// The title's button starts the battle at once, ahead of the start's own delayed call.
		UIManager.Instance.title.StartBattle();
		Engine.Frame(Host.FrameTime);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Host.RunUntil(Host.BattleRunning, 10f));
		BattleManager battle = BattleManager.Instance;
		Assert.Equal(1, battle.currentStageIndex);
		Assert.NotNull(battle.currentMonsterInfo);
		Assert.Contains("GET /api/version", Servers.StandInServer.Requests);
		Assert.Contains("GET /api/time", Servers.StandInServer.Requests);

		// Saved progress counts once the battle tutorial is done; a save inside it starts over.
		GameManager.Instance.PlayerData.tutorial = true;
		GameManager.Instance.ChargeCoin(777);
		TestHost.Run(3f);
		ulong coin = GameManager.Instance.PlayerData.coin;
		TestHost.Restart();
		Assert.Equal(coin, GameManager.Instance.PlayerData.coin);
		// The battle's start closes the loading screen, which stays under UIManager for reuse.
		TestHost.Run(2.5f);
		Transform loading = UIManager.Instance.transform.Find("Loading");
		Assert.NotNull(loading);
		Assert.False(loading.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Job02_FirstLaunchPicksLanguageThenIntroThenTitle()
	{
		TestHost.Fresh(firstLaunch: true);
		Host.Boot();
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LanguagePopup>() != null, 10f));
		LanguagePopup language = Object.FindObjectOfType<LanguagePopup>();
		language.OnKorBtn();
		language.ClickApply();
		Assert.Equal((int)Locale.KOR, PlayerPrefs.GetInt("SettingLocale"));
		Assert.Equal("확인", GameManager.Instance.GetText("confirm"));

		TutorialManager intro = Object.FindObjectOfType<TutorialManager>();
		Assert.NotNull(intro);
		Assert.True(PlayerPrefs.HasKey("ViewIntro"));
		int taps = 0;
		bool title = Host.RunUntil(() => {
			if (intro.introChat.gameObject.activeSelf && Time.frameCount % 10 == 0)
			{
				intro.introChat.ClickMessage();
				taps++;
			}
			return GameManager.Instance.loadState == LoadState.VERSION_CHECK;
		}, 120f);
		Assert.True(title, "the title animation did not lead to the version check");
		Assert.False(intro.introObj.activeSelf);
		Assert.True(taps >= 7);

		// A bottom-pinned balloon lowers its arrow for a tall message; the next short one puts it back.
		ChatBalloon chat = intro.introChat;
		chat.SetMessage("", "1\n2\n3\n4\n5\n6\n7\n8", null);
		TestHost.Run(3f);
		Assert.True(chat.nextArrow.transform.localPosition.y < chat.arrowDefaultPosY);
		chat.SetMessage("", "ok", null);
		Assert.Equal(chat.arrowDefaultPosY, chat.nextArrow.transform.localPosition.y);
		Assert.Empty(Engine.Exceptions);
	}
}
