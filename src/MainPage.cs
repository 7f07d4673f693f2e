/*
 * Base page whose Init calls the overridable SetText; subclasses extend the three hooks.
 */
#region `System` Namespace
#endregion
#region `UnityEngine` Namespace
using UnityEngine;
#endregion

public class MainPage : MonoBehaviour
{
	public virtual void SetText()
	{
	}

	public virtual void Init()
	{
		this.SetText();
	}

	public virtual void UpdatePage()
	{
	}
}
