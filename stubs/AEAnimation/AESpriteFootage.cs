// Stand-in for the after-effects player's sprite layer: keeps the texture name and colour it is
// given and passes the colour to its "AESprite" child renderer.
using UnityEngine;

public class AESpriteFootage : MonoBehaviour
{
	public string textureName;
	public Color color = Color.white;

	public void SetTexture(string name)
	{
		textureName = name;
	}

	public void SetColor(Color value)
	{
		color = value;
		Transform child = transform.Find("AESprite");
		SpriteRenderer sr = child != null ? child.GetComponent<SpriteRenderer>() : null;
		if (sr != null)
			sr.color = value;
	}
}
