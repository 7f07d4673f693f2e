// The host: what Unity and the scene files do for the game's scripts. It builds scene 1 (battle)
// when the game loads it, and runs the frame loop at 30 frames a second of game time.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public const float FrameTime = 1f / 30f;

	// Scene 0 is nothing but GameManager.Instance, whose getter builds the game.
	public static void Boot()
	{
		Engine.SceneBuilder = BuildScene;
		GameManager game = GameManager.Instance;
	}

	static void BuildScene(int index)
	{
		if (index != 1)
			return;
		JArray roots = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "battle.json")));
		foreach (JObject root in roots)
			PrefabBuilder.Build(root, (string)root["name"]);
	}

	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameTime)
			Engine.Frame(FrameTime);
	}

	// Runs frames until done() holds or maxSeconds of game time pass; tells which.
	public static bool RunUntil(Func<bool> done, float maxSeconds)
	{
		for (float t = 0f; t < maxSeconds; t += FrameTime)
		{
			if (done())
				return true;
			Engine.Frame(FrameTime);
		}
		return done();
	}

	public static bool BattleRunning()
	{
		return SceneManager.GetActiveScene().buildIndex == 1 && BattleManager.Instance != null
			&& BattleManager.Instance.currentMonster != null && BattleManager.Instance.currentMonsterInfo != null;
	}

	// A new player's first-launch answers, through the game's own handlers: English in the
	// language popup, then a tap on each intro message once it is shown.
	public static void AnswerFirstLaunch()
	{
		LanguagePopup language = UnityEngine.Object.FindObjectOfType<LanguagePopup>();
		if (language != null && !PlayerPrefs.HasKey("SettingLocale"))
		{
			language.OnEngBtn();
			language.ClickApply();
		}
		TutorialManager intro = UnityEngine.Object.FindObjectOfType<TutorialManager>();
		ChatBalloon balloon = intro != null ? intro.introChat : null;
		if (balloon != null && balloon.gameObject.activeInHierarchy && Time.frameCount % 15 == 0)
			balloon.ClickMessage();
	}
}
