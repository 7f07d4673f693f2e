// Stand-in for NGUI's UILabel and NGUIText: keeps the text and its style; the printed size is worked out from lines and font size, no rendering.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected int mSpacingY = 0;
	[SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected Color mEffectColor = Color.black;
	[SerializeField] protected bool mApplyGradient = false;
	[SerializeField] protected Color mGradientTop = Color.white;
	[SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	// Colour tags ([ff0000] ... [-]) take no room. Each character is half the font size wide and
	// each line is fontSize + spacingY high: "ab\ncde" at size 20, spacing 4 prints 30 x 48.
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return Vector2.zero;
			string plain = Regex.Replace(mText.Replace("\r", ""), @"\[([0-9a-fA-F]{6}|-)\]", "");
			string[] lines = plain.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * (mFontSize + mSpacingY));
		}
	}
}
