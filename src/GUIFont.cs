using UnityEngine;

/// <summary>
/// A bitmap font: the characters lie in one row inside textureRect, in cells of equal width.
/// </summary>
[System.Serializable]
public class GUIFont
{
	public string characters = string.Empty;
	public Rect textureRect;

	public int GetCharIndex(char c)
	{
		return characters.IndexOf(c);
	}

	/// <summary>The index's cell narrowed by the margins.</summary>
	public Rect GetTextureRect(int index, int marginLeft, int marginRight)
	{
		float width = textureRect.width / characters.Length;
		return new Rect(textureRect.x + width * index + marginLeft, textureRect.y, width - marginLeft - marginRight, textureRect.height);
	}
}
