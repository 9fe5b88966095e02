/*
 * Shows text as a row of fixed-width cells, one GUIItem per character slot, each textured with a
 * glyph looked up in a GUIFont. The field starts disabled and draws nothing until Enabled is set
 * to true and Init has created the cells. SetText only stores the string while either condition is
 * missing. Text is truncated to charsNumber characters; right alignment places the characters in
 * the last cells and disables the leading ones.
 */
using System;
using UnityEngine;

[Serializable] public class GUITextField : IGUIGameplayItem, IGUIPositionable
{	
	public enum Alignment { Left, Right }
	
	private GUIManager parent;
    public 	Alignment 			alignment;
	public 	Rect 				screenRect;
	public 	int 				charsNumber;
	public	int					padding;
	/// <summary>
	/// Glyph-crop margins passed to the font, split from padding in Init.
	/// </summary>
	private int					marginLeft;
	private	int					marginRight;
	public  GUIPositionType 	positionType;
	public	GUIFont				font;
	public  GUIProfiles			guiProfiles = new GUIProfiles();
	
	private GUIItem[] 			items;
	public	string 				text;
	
	private bool				enabled;
	
	public GUITextField(Rect screenRect, int charsNumber, int padding)
	{
		this.screenRect 	= screenRect;
		this.charsNumber 	= charsNumber;
		this.padding		= padding;
		this.text 			= string.Empty;
		this.enabled		= false;
		
		positionType = GUIPositionType.Fixed;
	}
	
	public GUITextField(GUIPositionType positionType, Rect screenRect, int charsNumber, int padding) : this(screenRect, charsNumber, padding)
	{
		this.positionType 	= positionType;
	}
	
	public GUITextField(Rect screenRect, int charsNumber) : this(screenRect, charsNumber, 0)
	{
		
	}
	
	public GUITextField(GUIPositionType positionType, Rect screenRect, int charsNumber) : this(screenRect, charsNumber)
	{
		this.positionType 	= positionType;
	}
	
	public void Init(GUIManager parent, SpriteManager spriteManager)
	{
		// The odd pixel goes to the right margin: a padding of 5 gives 2 on the left and 3 on the
		// right. Both values come from padding before the profile scaling below.
		marginLeft 	= padding / 2;
		marginRight = padding - marginLeft;
		this.parent = parent;
		
		parent.ProfileManager.UpdateWithProfile(this, guiProfiles);
		
		padding = (int) (padding * parent.ProfileManager.GetCurrentProfileScale(GUIProfileID.Default));
		
		items = new GUIItem[charsNumber];
		
		// The field width is divided evenly, so a 100-wide field with 10 characters gives cells 10
		// wide.
		float charWidth = screenRect.width / charsNumber;
		
		for(int i = 0; i < charsNumber; i ++)
		{
			// Cells are spaced (charWidth - padding) apart while each stays charWidth wide. With a
			// width of 10 and padding 2, cell i starts at x + 8*i.
			items[i] = new GUIItem((int) (screenRect.x + (charWidth - padding) * i), (int) screenRect.y, (int) charWidth, (int) screenRect.height);
			items[i].positionType = GUIPositionType.Fixed;
		}
		parent.RecalculateRectangles(items);
		
		for(int i = 0; i < charsNumber; i ++)
		{
			// Cells start disabled; UpdateText enables only those that show a glyph.
			items[i].Init(spriteManager, false);
		}
		
		UpdateText();
	}
	
	public void DeInit()
	{
		for(int i = 0; i < items.Length; i ++)
			items[i].DeInit();
	}
	
	public void UpdateRectangles(GUIManager parent)
	{		
		parent.RecalculateRectangles(items);
		
		for(int i = 0; i < charsNumber; i ++)
		{
			items[i].UpdateSprite();
		}
	}
	
	void UpdateText()
	{
		if(!enabled || items == null) return;
		
		// Only the first charsNumber characters are shown, in either alignment.
		int charsCount = Mathf.Min(charsNumber, text.Length);
		if(alignment == Alignment.Left)
		{
			int i = 0;
			for( ; i < charsCount; i ++)
			{
				int charIndex = font.GetCharIndex(text[i]);
				// A character missing from the font gets index -1; its cell is hidden but still
				// takes up its slot, which leaves a gap.
				if(charIndex == -1)
				{
					items[i].Enabled = false;
				}
				else
				{
					items[i].TextureRect = font.GetTextureRect(charIndex, marginLeft, marginRight);
					items[i].Enabled = true;
				}
			}
			
			while(i < charsNumber) items[i++].Enabled = false;
		}
		else
		{
			int i = 0;
			for( ; i < charsCount; i ++)
			{
				int charIndex = font.GetCharIndex(text[i]);
				if(charIndex == -1)
				{
					// Right alignment offsets each character by the unused cells: with 6 cells and
					// the text "42", the glyphs go into cells 4 and 5, and cells 0 to 3 are
					// disabled below.
					items[charsNumber - charsCount + i].Enabled = false;
				}
				else
				{
					items[charsNumber - charsCount + i].TextureRect = font.GetTextureRect(charIndex, marginLeft, marginRight);
					items[charsNumber - charsCount + i].Enabled = true;
				}
			}
			
			i = 0;
			while(i < charsNumber - charsCount) items[i++].Enabled = false;
		}
	}
	
	public void SetText(string text)
	{
		this.text = text;
		UpdateText();
	}
	
	public void SetColor(Color color)
	{
		if(items == null) return;
		
		for(int i = 0; i < items.Length; i ++)
		{
			items[i].SetColor(color);
		}
	}
	
	public void SetColor(Color upLeft, Color upRight, Color downRight, Color downLeft)
	{
		if(items == null) return;
		
		for(int i = 0; i < items.Length; i ++)
		{
			items[i].SetColor(upLeft, upRight, downRight, downLeft);
		}
	}
	
	public Rect ScreenRect
	{
		get
		{
			return screenRect;
		}
		set
		{
			screenRect = value;
			if(items == null || items.Length == 0) return;
			
			float charWidth = screenRect.width / charsNumber;
			
			for(int i = 0; i < charsNumber; i ++)
			{
				// Rebuilds the cell rectangles with the same spacing rule as Init, then
				// recalculates them against the parent's layout.
				items[i].ScreenRect = new Rect((screenRect.x + (charWidth - padding) * i), screenRect.y, charWidth, screenRect.height);
			}
			
			UpdateRectangles(parent);
		}
	}
	
	public Rect TextureRect
	{
		get
		{	
			if(font != null) return font.textureRect;
			return new Rect(0, 0, 0, 0);
		}
		set
		{	
		}
	}
	
	public GUIPositionType PositionType
	{
		get
		{
			return positionType;
		}
	}
	
	public GUIProfileID DefaultResolutionType
	{
		get
		{
			return GUIProfileID.Default;
		}
	}
	
	public bool Enabled
	{
		get
		{
			return enabled;
		}
		set
		{
			if(enabled == value) return;
			
			enabled = value;
			
			if(items == null) return;
			
			// Disabling hides every cell at once; enabling redraws them from the stored text.
			if(!enabled)
			{
				for(int i = 0; i < items.Length; i ++)
				{
					items[i].Enabled = false;
				}
			}
			else
			{
				UpdateText();
			}
		}
	}
	
	/// <summary>
	/// Changes only the draw order of the cell sprites; it relies on Init having created items.
	/// </summary>
	public void MoveSpritesToFront(SpriteManager spriteManager)
	{
		for(int i = 0; i < items.Length; i ++)
		{
			spriteManager.MoveToFront(items[i].Sprite);
		}
	}
	
	public void MoveSpritesToBack(SpriteManager spriteManager)
	{
		for(int i = 0; i < items.Length; i ++)
		{
			spriteManager.MoveToBack(items[i].Sprite);
		}
	}
}
