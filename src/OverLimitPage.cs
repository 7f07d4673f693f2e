/*
 * Shows the crew member being challenged in the over-limit mode and that mode's stage rewards.
 * Init loads the crew's icon texture, frame and type from the current progress data, and
 * UpdatePage and OnStart refresh the entries-left counter and the stage list. The loaded texture
 * is kept in a field so that SetList can pass it to every list item.
 */
#region `System` Namespace
using System;
#endregion
#region `UnityEngine` Namespace
using UnityEngine;
#endregion

public class OverLimitPage : MainPage
{
	private CrewData currentCrewData;
	public UISprite crewTypeSprite;
	public UITexture crewTexture;
	public UISprite crewTypeIcon;
	public UILabel crewNameLabel;
	public UILabel crewDescLabel;
	public UILabel btnGiveupLabel;
	public UILabel btnStartLabel;
	/// <summary>
	/// Set in Init; SetList passes it to the items, so Init must run first.
	/// </summary>
	private Texture2D texture;
	public OverLimitListItem[] listItems;

	public override void SetText()
	{
		base.SetText();
		this.btnGiveupLabel.text = GameManager.Instance.GetText("mine_giveup");
	}

	public override void Init()
	{
		base.Init();
		OverLimitProgressData overLimitProgressData = GameManager.Instance.GetOverLimitProgressData();
		CrewData crewData = GameManager.Instance.GetCrewData(overLimitProgressData.obj);
		this.texture = (Resources.Load(crewData.iconPath) as Texture2D);
		this.crewTexture.mainTexture = this.texture;
		string typeName = string.Empty;
		// A type outside these three leaves the sprites unchanged and typeName empty, so the name
		// shows as "name()".
		switch (crewData.type)
		{
		case CrewType.MELEE:
			this.crewTypeSprite.spriteName = "monster frame_01";
			this.crewTypeIcon.spriteName = "icon_sword";
			typeName = GameManager.Instance.GetText("type_melee");
			break;
		case CrewType.RANGE:
			this.crewTypeSprite.spriteName = "monster frame_02";
			this.crewTypeIcon.spriteName = "icon_bow";
			typeName = GameManager.Instance.GetText("type_range");
			break;
		case CrewType.MAGIC:
			this.crewTypeSprite.spriteName = "monster frame_03";
			this.crewTypeIcon.spriteName = "icon_magic";
			typeName = GameManager.Instance.GetText("type_magic");
			break;
		}
		this.crewNameLabel.text = GameManager.Instance.GetText(crewData.name) + "(" + typeName + ")";
		this.crewDescLabel.text = GameManager.Instance.GetText(crewData.desc);
		// The label shows remaining entries over the maximum; for example, enterMax=3 with
		// entered=1 gives "(2/3)".
		this.btnStartLabel.text = GameManager.Instance.GetText("over_limit") + "(" + (overLimitProgressData.enterMax - overLimitProgressData.entered) + "/" + overLimitProgressData.enterMax + ")";
		this.SetList(overLimitProgressData);
	}

	public override void UpdatePage()
	{
		base.UpdatePage();
		OverLimitProgressData overLimitProgressData = GameManager.Instance.GetOverLimitProgressData();
		this.SetList(overLimitProgressData);
		this.btnStartLabel.text = GameManager.Instance.GetText("over_limit") + "(" + (overLimitProgressData.enterMax - overLimitProgressData.entered) + "/" + overLimitProgressData.enterMax + ")";
	}

	/// <summary>
	/// List item i stands for stage i+1, which is marked rewarded if it is in data.rewarded and
	/// cleared if it is at or below data.cleard.
	/// </summary>
	private void SetList(OverLimitProgressData data)
	{
		for (int i = 0; i < this.listItems.Length; i++)
		{
			int stage = i + 1;
			this.listItems[i].SetData(stage, data.rewarded.Contains(stage), stage <= data.cleard, this.texture);
		}
	}

	public void OnGiveup()
	{
		BattleManager.Instance.ExitOverLimit();
	}

	/// <summary>
	/// Progress data is read again after StartOverLimit so the counter reflects the entry just
	/// used.
	/// </summary>
	public void OnStart()
	{
		BattleManager.Instance.StartOverLimit();
		OverLimitProgressData overLimitProgressData = GameManager.Instance.GetOverLimitProgressData();
		this.btnStartLabel.text = GameManager.Instance.GetText("over_limit") + "(" + (overLimitProgressData.enterMax - overLimitProgressData.entered) + "/" + overLimitProgressData.enterMax + ")";
	}
}
