/*
 * Sets one stage marker: it is hidden when stage is 0 or below, otherwise it shows the number, the
 * cleared or uncleared sprite and, when flagged, the boss badge.
 */
using UnityEngine;

public class ProgressObjectItem : MonoBehaviour {
    public UISprite sprite;
    public UILabel label;
    public GameObject bossObj;

    public void SetData(int stage, bool clear, bool boss)
    {
        gameObject.SetActive(stage > 0);

        label.text = stage.ToString();

        sprite.spriteName = clear ? "stage_01" : "stage_02";

        bossObj.SetActive(boss);
    }
}
