/*
 * Shows a horizontal strip of stage markers and scrolls it when the stage changes. SetStage kills
 * any running scroll, then lays out at once on the first call (current 0), scrolls left one objGap
 * per stage gained, or re-lays out ahead and scrolls right for a lower stage. Each scroll ends
 * with InitObjs(true), which relabels the items and puts tr back at zero.
 */
using UnityEngine;
using DG.Tweening;

public class ProgressObject : MonoBehaviour {
    public ProgressObjectItem[] obj;
    public Transform tr;
    private int current;
    public float objGap;
    private int target;

    private int currentClear;

	private float duration = 0.5f;

	private Tween tweener;

    public void SetStage(int progress, int clear)
    {
        currentClear = clear;

        target = progress;

		if (tweener != null)
			tweener.Kill ();

        if (current == 0)
        {
            InitObjs(true);
        }
        else if (progress > current)
        {
			// The move is absolute: with objGap 100, current 3 and progress 5, tr tweens to x =
			// -200, then the items are relabelled from stage 4.
			tweener = tr.DOLocalMoveX(-objGap * (progress - current), duration).SetEase(Ease.OutCubic).OnComplete(() => {
                InitObjs(true);
            });
        }
        else
        {
            // Moving back first lays out in the right-aligned position for the new target, shifted
            // left by the stage difference, then scrolls right by the same number of gaps.
            InitObjs(false);
			// With objGap 100, 5 items, current 5 and progress 3, InitObjs(false) puts x at -200,
			// this line moves it to -400, and the relative +200 tween ends at -200.
			tr.localPosition = new Vector3(tr.localPosition.x + objGap * (progress - current), 0, 0);
			tweener = tr.DOLocalMoveX(-objGap * (progress - current), duration).SetRelative().SetEase(Ease.OutCubic).OnComplete(() =>
            {
                InitObjs(true);
            });
        }
        current = target;
    }

    private void InitObjs(bool leftAlign)
    {
        if (leftAlign)
        {
            // The first item shows target-1, so target 5 lays out 4, 5, 6 and onward; for target 1
            // the first item gets stage 0 and hides. A stage counts as cleared when it is at most
            // currentClear, and as a boss stage when it divides evenly by BattleManager.bossStage.
            for (int i = 0, j = target - 1; i < obj.Length; i++, j++)
            {
                obj[i].SetData(j, j <= currentClear,j % BattleManager.bossStage == 0);
            }
            tr.localPosition = Vector3.zero;
        }
        else
        {
            // With 5 items and target 3 the labels run 0 to 4, and x = -2 * objGap.
            for (int i = 0, j = target - (obj.Length - 2); i < obj.Length; i++, j++)
            {
                obj[i].SetData(j, j <= currentClear, j % BattleManager.bossStage == 0);
            }
            tr.localPosition = new Vector3(-(obj.Length-3) * objGap, 0, 0);
        }
    }
}
