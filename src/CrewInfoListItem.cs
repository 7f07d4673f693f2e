/*
 * Fills one list row by setting its label text and showing or hiding its disable overlay.
 */
using UnityEngine;

public class CrewInfoListItem : MonoBehaviour
{
	public UILabel label;
	public GameObject disableObj;

	public void SetData(int idx, bool isDisable, string text)
	{
		label.text = text;
		disableObj.SetActive(isDisable);
	}
	
	public void Click()
	{
	}
}
