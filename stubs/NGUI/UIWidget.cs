// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture): keep what is set on them; no rendering.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	// The widget's own alpha (the alpha of its colour).
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	// Changing the pivot keeps the widget's rectangle where it is: the transform moves to the new
	// pivot point (TopLeft to Center on a 100x50 widget moves it by (50, -25)).
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector2 before = PivotOffset(mPivot);
			Vector2 after = PivotOffset(value);
			mPivot = value;
			Vector3 s = transform.localScale;
			transform.localPosition += new Vector3((after.x - before.x) * mWidth * s.x, (after.y - before.y) * mHeight * s.y, 0f);
		}
	}

	// Where the pivot sits in the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
	public static Vector2 PivotOffset(Pivot p)
	{
		return new Vector2(((int)p % 3) * 0.5f, 1f - ((int)p / 3) * 0.5f);
	}

	// Snaps the local position to whole units (no atlas here, so the size stays as it is).
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	// Sizes the widget's 2D box collider to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box == null) return;
		Vector2 p = PivotOffset(mPivot);
		box.size = new Vector2(mWidth, mHeight);
		box.offset = new Vector2((0.5f - p.x) * mWidth, (0.5f - p.y) * mHeight);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert = false;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
