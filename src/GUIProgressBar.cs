/*
 * Draws a progress bar from two items: a background, and a bar inset inside it by barOffset on
 * each side. Init lays out the background, derives barScreenRect as the bar's full-size rectangle
 * and creates the bar sprite in front of the background. Set then shrinks the bar from that stored
 * full rectangle. With Fixed fill it crops the texture to match; with Stretched fill it squeezes
 * the whole texture. Progress can be set before Init: it is stored, and it is applied once Init
 * calls UpdateSprites.
 */
using System;
using UnityEngine;

[Serializable] public class GUIProgressBar : IGUIGameplayItem, IGUIPositionable
{
	public enum FillType { Fixed, Stretched }
	public enum Orientation { Horizontal, Vertical }
	
	private GUIManager			parent;
	public	GUIItem 			background 	= new GUIItem();
	public	GUIItem 			bar 		= new GUIItem();
	
	public	FillType			fillType;
	public	Orientation 		orientation;
	
	/// <summary>
	/// Full-size bar rectangle in screen space, computed once in Init; every Set shrinks a copy of
	/// it, so it must not be overwritten with a partial rectangle.
	/// </summary>
	private Rect				barScreenRect;
	public	Rect				barTextureRect;
	public	Vector2				barOffset;
	
	public	GUIPositionType		positionType;
	public	GUIProfiles			guiProfiles = new GUIProfiles();
	
	/// <summary>
	/// Fill fraction kept in 0..1 by Set; it starts at 1, so the bar is full until Set is called.
	/// </summary>
	private float				progress;
	private bool				enabled		=	true;
	
	public GUIProgressBar(GUIPositionType positionType, Vector2 pos, Vector2 size, Vector2 offset, Rect backgroundTextureRect, Rect barTextureRect)
	{
		this.positionType	= positionType;
		
		this.barOffset 			= offset;
		this.barTextureRect 	= barTextureRect;
		this.background 					= new GUIItem(Helpers.CreateRect(pos, size), backgroundTextureRect);
		
		// Starting full lets UpdateSprites take the cheap path that restores the uncropped
		// rectangles.
		progress				= 1;
	}
	
	public GUIProgressBar(Vector2 pos, Vector2 size, Vector2 offset, Rect backgroundTextureRect, Rect barTextureRect) : this(GUIPositionType.Fixed, pos, size, offset, backgroundTextureRect, barTextureRect)
	{
		
	}
	
	public GUIProgressBar(GUIPositionType positionType, float x, float y, float width, float height, float ox, float oy, Rect backgroundTextureRect, Rect barTextureRect) : this(positionType, new Vector2(x, y), new Vector2(width, height), new Vector2(ox, oy), backgroundTextureRect, barTextureRect)
	{
		
	}
	
	public GUIProgressBar(float x, float y, float width, float height, float ox, float oy, Rect backgroundTextureRect, Rect barTextureRect) : this(GUIPositionType.Fixed, new Vector2(x, y), new Vector2(width, height), new Vector2(ox, oy), backgroundTextureRect, barTextureRect)
	{
		
	}
	
	public void Init(GUIManager parent, SpriteManager spriteManager)
	{
		this.parent 			= parent;
		
		if(positionType != GUIPositionType.Custom)
		{
			background.positionType	= GUIPositionType.Fixed;
			bar.positionType		= GUIPositionType.Fixed;
			
			// Only layouts that are neither Custom nor Fixed are adjusted by the active profile
			// before the rectangles are recalculated.
			if(positionType != GUIPositionType.Fixed) parent.ProfileManager.UpdateWithProfile(this, guiProfiles);
		}
		
		if(positionType != GUIPositionType.Fixed)
		{
			// The inset is scaled for every non-Fixed layout, Custom included, so that it stays
			// proportional to the background at other resolutions.
			barOffset *= parent.ProfileManager.GetCurrentProfileScale(GUIProfileID.Default);
		}
		
		parent.RecalculateRectangle(background);	
		background.Init(spriteManager, enabled);
		
		// Shrinks the background by the offset on all four sides: a 200x40 background at (10,10)
		// with offset (4,4) gives a bar at (14,14) of size 192x32.
		barScreenRect = new Rect(background.ScreenRect.x + barOffset.x, background.ScreenRect.y + barOffset.y, background.ScreenRect.width - barOffset.x * 2, background.ScreenRect.height - barOffset.y * 2);
		
		bar = new GUIItem(barScreenRect, barTextureRect);
		parent.RecalculateRectangle(bar);
		
		bar.Init(spriteManager, enabled);
		// The bar must be drawn over the background, or the fill would be hidden behind it.
		parent.SpriteManager.MoveInfrontOf(bar.Sprite, background.Sprite);
		
		UpdateSprites();
	}
	
	public void DeInit()
	{
		background.DeInit();
		bar.DeInit();
	}
	
	public void UpdateRectangles(GUIManager parent)
	{
		parent.RecalculateRectangles(new GUIItem[] {background, bar});
		background.UpdateSprite();
		bar.UpdateSprite();
	}
	
	void UpdateSprites()
	{
		// Before Init there are no sprites to update, so the stored state waits for Init.
		if(parent == null) return;
		
		background.Enabled 	= enabled;
		bar.Enabled 		= enabled;
		
		if(enabled)
		{
			// At full progress it restores the uncropped texture and screen rectangles directly;
			// any other value is recomputed through Set.
			if(progress == 1)
			{
				bar.TextureRect	= barTextureRect;
				bar.ScreenRect 	= barScreenRect;
				parent.RecalculateRectangle(bar);
				bar.UpdateSprite();
			}
			else
			{
				Set(progress);
			}
		}
	}
		
	public void Set(float p)
	{
		// Out-of-range input is clamped, so Set(1.5) fills the bar and Set(-1) empties it.
		progress = Mathf.Clamp01(p);
		
		if(parent == null) return;
		
		if(orientation == Orientation.Horizontal)
		{
			Rect newScreen = barScreenRect;
			newScreen.width *= progress;
			bar.ScreenRect = newScreen;
			
			if(fillType == FillType.Fixed)
			{
				Rect newTexture = barTextureRect;
				newTexture.width *= progress;
				bar.TextureRect = newTexture;
			}
		}
		else
		{
			Rect newScreen = barScreenRect;
			// A vertical bar fills from the bottom up. With the 192x32 bar at y 14 and progress
			// 0.25, y moves down by 0.75*32 = 24 to 38, and the height becomes 8.
			newScreen.y += (1 - progress) * newScreen.height;
			newScreen.height *= progress;
			bar.ScreenRect = newScreen;
			
			if(fillType == FillType.Fixed)
			{
				Rect newTexture = barTextureRect;
				// Crops the texture from the top by the same fraction, so the visible part of the
				// image keeps its size instead of being squashed.
				newTexture.y += (1 - progress) * newTexture.height;
				newTexture.height *= progress;
				bar.TextureRect = newTexture;
			}
		}
		
		parent.RecalculateRectangle(bar);
		bar.UpdateSprite();
	}
	
	public float Progress
	{
		get
		{
			return progress;
		}
		set
		{
			Set(value);
		}
	}
	
	public Rect BarTextureRect
	{
		set
		{
			barTextureRect = value;
			UpdateSprites();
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
			// Setting the same value again does nothing, which avoids redundant sprite updates.
			if(enabled == value) return;
			
			enabled = value;
			UpdateSprites();
		}
	}
	
	public Rect ScreenRect
	{
		get
		{
			return background.ScreenRect;
		}
		set
		{
			background.ScreenRect = value;
		}
	}
	
	public Rect TextureRect
	{
		get
		{	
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
}
