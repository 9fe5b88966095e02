using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the GUI sprites in draw order (first drawn first, the last on top).
/// </summary>
public class SpriteManager
{
	public List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(float width, float height, Rect uv)
	{
		Sprite sprite = new Sprite();
		sprite.size = new Vector2(width, height);
		sprite.uv = uv;
		sprites.Add(sprite);
		return sprite;
	}

	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}

	public void HideSprite(Sprite sprite)
	{
		sprite.hidden = true;
	}

	public void ShowSprite(Sprite sprite)
	{
		sprite.hidden = false;
	}

	public void SetSpriteUV(Sprite sprite, Rect uv)
	{
		sprite.uv = uv;
	}

	public void MoveToFront(Sprite sprite)
	{
		if(sprites.Remove(sprite))
			sprites.Add(sprite);
	}

	public void MoveToBack(Sprite sprite)
	{
		if(sprites.Remove(sprite))
			sprites.Insert(0, sprite);
	}

	/// <summary>Puts sprite just in front of (drawn right after) other.</summary>
	public void MoveInfrontOf(Sprite sprite, Sprite other)
	{
		if(sprite == other || !sprites.Contains(other) || !sprites.Remove(sprite))
			return;
		sprites.Insert(sprites.IndexOf(other) + 1, sprite);
	}
}
