/*
 * Shows the equipped icon for one equipment type. A tap reports that type to the current page and
 * advances the tutorial, but only when the page's exact type is EquipmentPage.
 */
using UnityEngine;

public class EquipmentSlot : MonoBehaviour
{
	public UITexture icon;
	public GameObject focusObj;
	public EquipmentType equipType;

	public void SetData(EquipmentData data)
	{
		icon.gameObject.SetActive(true);
		icon.mainTexture = Resources.Load("Graphic/item/" + data.icon) as Texture2D;
	}

	public void SetFocus(EquipmentType type)
	{
		focusObj.SetActive(equipType == type);
	}
	
	public void ClickEquip()
	{
		if(MainManager.Instance.currentMainPage.GetType() == typeof(EquipmentPage) )
		{
			EquipmentPage page = MainManager.Instance.currentMainPage as EquipmentPage;
			page.ClickSlot(equipType);
			
			if( TutorialManager.Instance != null )
			{
				TutorialManager.Instance.Next();
			}
		}
	}
}
