// Stand-in for NGUI (Tasharen): the widgets, without a renderer. Their values are kept so a caller can read them back.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// No sprite or font sizes here: only snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
	public int lineWidth;
	public bool supportEncoding = true;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

// A sprite animation over the frames whose names start with namePrefix (no atlas here: only the prefix is kept).
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}
