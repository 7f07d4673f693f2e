using UnityEngine;

public class BlingObject : MonoBehaviour {

	public float visibleDuration = 0.5f;
	public float unVisibleDuration = 0.5f;

	/// <summary>
	/// Each enable restarts the loop of showing for visibleDuration and hiding for
	/// unVisibleDuration.
	/// </summary>
	void OnEnable()
	{
		VisibleObj ();
	}

	void VisibleObj()
	{
		gameObject.SetActive (true);
		// Coming back on re-enters OnEnable, which has scheduled the hide already.
		CancelInvoke ("UnVisibleObj");
		Invoke ("UnVisibleObj", visibleDuration);
	}

	void UnVisibleObj()
	{
		// Invoke still fires on an inactive object, which is what brings it back on.
		gameObject.SetActive (false);
		Invoke ("VisibleObj", unVisibleDuration);
	}

}
