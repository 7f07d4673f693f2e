// Stand-in for NGUI's UIInput and UICamera: the typed value (the host sets it) and the event mask; no input handling.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] protected string mValue = "";

	// A value that is not empty is shown on the label.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null && mValue.Length > 0) label.text = mValue;
		}
	}
}

public class UICamera : MonoBehaviour
{
	// Layers that receive touches (bit n: layer n); -1 all, 0 none.
	public int eventReceiverMask = -1;
}
