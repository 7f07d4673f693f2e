/*
 * Tooltip that shows two lines, moves its arrow to the preset position at index pos, and closes
 * itself after three seconds.
 */
using UnityEngine;

public class MainTooltipPopup : Popup
{
    public UILabel label1;
    public UILabel label2;
    public GameObject arrow;
    public Vector3[] arrowPos;

    public void SetData(string message1, string message2, int pos)
    {
        label1.text = message1;
        label2.text = message2;
        arrow.transform.localPosition = arrowPos[pos];
        Invoke("Close", 3);
    }
}
