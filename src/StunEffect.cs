using UnityEngine;

/// <summary>
/// Show and Stop have empty bodies, so calling them changes nothing.
/// </summary>
public class StunEffect : MonoBehaviour {

	public void Show()
	{ 
	}
	public void Stop()
	{
	}
}
