/*
 * Sizes a top-pivoted UIWidget to cover every child of a UIWrapContent list, then offsets it by
 * half an item.
 */
using UnityEngine;

public class UIScrollBounds : MonoBehaviour {

    public UIWrapContent wrapContent;

    void Start () {
        UIWidget comp = gameObject.GetComponent<UIWidget>();
        if (comp == null)
        {
            comp = gameObject.AddComponent<UIWidget>();
        }

        // For example, itemSize 100 with 8 children gives height 800, and the position moves to Y
        // 50.
        comp.height = wrapContent.itemSize * wrapContent.transform.childCount;
        comp.pivot = UIWidget.Pivot.Top;
        transform.localPosition = new Vector3(0.0f, wrapContent.itemSize / 2.0f);
    }	
}
