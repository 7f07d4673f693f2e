/*
 * Shows attack, critical and coin stats from a LevelStatData along with their bonus percents,
 * using NGUI color tags to mark bonuses in red. Init fills in the localized stat names.
 */
using UnityEngine;

public class InfoCharacterInfoItem : MonoBehaviour
{
	public UILabel atkNameLabel;
	public UILabel criNameLabel;
	public UILabel coinNameLabel;
	
	public UILabel atkLabel;
	public UILabel criLabel;
	public UILabel coinLabel;	
	
	public void Init()
	{
		atkNameLabel.text = GameManager.Instance.GetText("stat_name_atk");
		criNameLabel.text = GameManager.Instance.GetText("critical");
		coinNameLabel.text = GameManager.Instance.GetText("coin_bonus");
	}
	
	public void SetData(LevelStatData stat)
	{
		// Attack marks any nonzero bonus in red. A bonus of 10 ends "(+[ff0000]10[-]%)", a bonus
		// of -10 ends "([ff0000]-10[-]%)", and 0 ends "(+0%)".
		if(stat.atkBonus > 0)
		{
			atkLabel.text = "[ff0000]" + GameManager.Instance.GetNumText(stat.atk) + "[-] (+[ff0000]" + stat.atkBonus + "[-]%)";
		}
		else if(stat.atkBonus < 0)
		{
			atkLabel.text = "[ff0000]" + GameManager.Instance.GetNumText(stat.atk) + "[-] ([ff0000]" + stat.atkBonus + "[-]%)";
		}
		else
		{
			atkLabel.text = GameManager.Instance.GetNumText(stat.atk) + " (+" + stat.atkBonus + "%)";			
		}		

		if(stat.criBonus > 0)
		{
			// A negative critical or coin bonus falls into the plain branch, printed without the
			// plus sign: "-5%".
			criLabel.text = "[ff0000]" + Mathf.RoundToInt(stat.cri * 100).ToString() + "[-]% (+[ff0000]" + stat.criBonus + "[-]%)";
		}
		else
		{
			criLabel.text = Mathf.RoundToInt(stat.cri * 100).ToString() + (stat.criBonus < 0 ? "% (" : "% (+") + stat.criBonus + "%)";
		}
		
		if(stat.coinBonus > 0)
		{
			coinLabel.text = "[ff0000]" + Mathf.RoundToInt(stat.coin * 100).ToString() + "[-]% (+[ff0000]" + stat.coinBonus + "[-]%)";
		}	
		else
		{
			coinLabel.text = Mathf.RoundToInt(stat.coin * 100).ToString() + (stat.coinBonus < 0 ? "% (" : "% (+") + stat.coinBonus + "%)";
		}	
	}
}
