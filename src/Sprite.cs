using UnityEngine;

/// <summary>
/// One GUI quad as the SpriteManager keeps it: size, offset (screen x on x, screen y on z), uv rect,
/// corner colours, hidden flag and draw layer. Nothing renders it.
/// </summary>
public class Sprite
{
	public Vector2 size;
	public Vector3 offset;
	public Rect uv;
	public Color[] colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
	public bool hidden;
	public int drawLayer;

	public void SetOffset(Vector3 offset)
	{
		this.offset = offset;
	}

	public void SetOffsetAndSize(Vector3 offset, Vector2 size)
	{
		this.offset = offset;
		this.size = size;
	}

	public void SetColor(Color c)
	{
		SetColor(c, c, c, c);
	}

	public void SetColor(Color upLeft, Color upRight, Color downRight, Color downLeft)
	{
		colors = new Color[] { upLeft, upRight, downRight, downLeft };
	}
}
