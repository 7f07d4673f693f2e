// Stand-in for NGUI's panels and lists (UIPanel, UIScrollView, UIScrollBar, UIGrid, UICenterOnChild, UIWrapContent): positions set at once, no drawing, no dragging.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected Vector2 mClipOffset;

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

// A scroll view moves its transform one way and its panel's clip offset the other.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake()
	{
		mStartPosition = transform.localPosition;
		mStartClipOffset = panel.clipOffset;
	}

	// Back to where the view started (its content's top): position and clip offset as at Awake.
	public void ResetPosition()
	{
		transform.localPosition = mStartPosition;
		panel.clipOffset = mStartClipOffset;
	}

	// Scrolls by offset (in the view's space): the content moves back, the clip moves forward.
	internal void MoveRelative(Vector3 offset)
	{
		transform.localPosition -= offset;
		panel.clipOffset += new Vector2(offset.x, offset.y);
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 0f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

// Lays out the active children in child order: cell i of a line at i * cell size, lines of
// maxPerLine (0: one line). Horizontal goes right then down, Vertical down then right.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int cell = maxPerLine > 0 ? i % maxPerLine : i;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cell * cellWidth, -line * cellHeight, z)
				: new Vector3(line * cellWidth, -cell * cellHeight, z);
			i++;
		}
	}
}

// Centres a child in the scroll view above it at once, then tells onCenter.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIScrollView view = GetComponentInParent<UIScrollView>();
		if (view != null)
		{
			// The target's point in the view's space, minus the clip centre, is how far to scroll.
			Vector3 p = view.transform.InverseTransformPoint(target.position);
			Vector2 clip = view.panel.clipOffset;
			view.MoveRelative(new Vector3(p.x - clip.x, p.y - clip.y, 0f));
		}
		if (onCenter != null) onCenter(target.gameObject);
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}
