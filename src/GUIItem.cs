/*
 * GUIItem is a screen-space GUI element that owns one sprite from a SpriteManager and also works
 * as a touch button. Constructors store the screen rect, a texture coordinate and an optional
 * texture size. InitProfile runs once to derive the texture rect and, for non-Fixed items, hands
 * the item to GUIProfileManager. Init then builds the sprite from realScreenRect and the button
 * rect from screenRect. UpdateWithBounds clips the item to a bounds rect and asks the parent
 * GUIManager to recalculate. ProcessTouch follows at most one touch id at a time, and the Enabled
 * setter shows or hides the sprite.
 */
using UnityEngine;

[System.Serializable]
public class GUIItem : IGUIGameplayItem, IGUIPositionable
{
	//************************************************************************
	// IGUIPositionable
	//************************************************************************
	public Rect screenRect;

	[HideInInspector]
	public Rect realScreenRect;
	/// <summary>
	/// A width of zero means not yet derived, so InitTextureRect overwrites any texture rect whose
	/// width is zero.
	/// </summary>
	private Rect textureRect;
	public Vector2 textureCoord;
	public Vector2 customTextureSize;// if zero size is the same as screen size

	public GUIPositionType positionType;

	public GUIProfiles guiProfiles = new GUIProfiles();
	/// <summary>
	/// This flag makes InitProfile a one-shot; UpdateWithBounds clears it when resetProfile is
	/// true.
	/// </summary>
	private bool profileInitialized = false;
	//************************************************************************

	// Sprite manager requirements
	private Sprite sprite;
	private SpriteManager spriteManager;

	public int buttonBorder = 0;// border around the button for touch processing only
	public bool buttonImmediate = true;// notification immediately after touch begin
	public bool buttonHoldTouch = true;// grab this touch in any case

	private Rect	buttonRect;
	public GUIButtonCallback	pushedCallback;
	public GUIButtonCallback	holdTouchCallback;

	/// <summary>
	/// Holds -1 while no touch is held, otherwise the id of the touch this button grabbed on Began.
	/// </summary>
	private int touchID = -1;

	// enabled is used for displaing and touch processing
	bool enabled;

#region IGUIPositionable
	/// <summary>
	/// Every other constructor chains to this one. It leaves textureRect empty; InitTextureRect
	/// builds it later from these values.
	/// </summary>
	public GUIItem(GUIPositionType positionType, int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int textureWidth, int textureHeight)
	{
		this.screenRect = new Rect(screenX, screenY, screenWidth, screenHeight);
		this.textureCoord = new Vector2(textureX, textureY);
		this.customTextureSize = new Vector2(textureWidth, textureHeight);
		this.positionType = positionType;
	}

	public GUIItem(int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int textureWidth, int textureHeight)
		:this(GUIPositionType.Fixed, screenX, screenY, screenWidth, screenHeight, textureX, textureY, textureWidth, textureHeight)
	{
	}

	public GUIItem(GUIPositionType positionType, int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int textureWidth, int textureHeight, int buttonBorder)
		:this(positionType, screenX, screenY, screenWidth, screenHeight, textureX, textureY, textureWidth, textureHeight)
	{
		this.buttonBorder = buttonBorder;
	}

	public GUIItem(int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int textureWidth, int textureHeight, int buttonBorder)
		:this(GUIPositionType.Fixed, screenX, screenY, screenWidth, screenHeight, textureX, textureY, textureWidth, textureHeight)
	{
		this.buttonBorder = buttonBorder;
	}

	/// <summary>
	/// Overloads without a texture size pass 0,0, so the texture size later follows the screen
	/// size.
	/// </summary>
	public GUIItem(GUIPositionType positionType, int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int buttonBorder)
		:this(positionType, screenX, screenY, screenWidth, screenHeight, textureX, textureY)
	{
		this.buttonBorder = buttonBorder;
	}

	public GUIItem(int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY, int buttonBorder)
		:this(GUIPositionType.Fixed, screenX, screenY, screenWidth, screenHeight, textureX, textureY)
	{
		this.buttonBorder = buttonBorder;
	}

	public GUIItem(GUIPositionType positionType, int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY)
		:this(positionType, screenX, screenY, screenWidth, screenHeight, textureX, textureY, 0, 0)
	{
	}

	public GUIItem(int screenX, int screenY, int screenWidth, int screenHeight, int textureX, int textureY)
		:this(GUIPositionType.Fixed, screenX, screenY, screenWidth, screenHeight, textureX, textureY, 0, 0)
	{
	}

	public GUIItem(GUIPositionType positionType, int screenX, int screenY, int screenWidth, int screenHeight)
		:this(positionType, screenX, screenY, screenWidth, screenHeight, 0, 0, 0, 0)
	{
	}

	public GUIItem(int screenX, int screenY, int screenWidth, int screenHeight)
		:this(GUIPositionType.Fixed, screenX, screenY, screenWidth, screenHeight, 0, 0, 0, 0)
	{
	}

	/// <summary>
	/// The casts truncate the Rect floats, so an x of 10.7 becomes 10.
	/// </summary>
	public GUIItem(GUIPositionType positionType, Rect screenRect, Rect textureRect)
		: this(positionType, (int)screenRect.x, (int)screenRect.y, (int)screenRect.width, (int)screenRect.height, (int)textureRect.x, (int)textureRect.y, (int)textureRect.width, (int)textureRect.height)
	{

	}

	public GUIItem(Rect screenRect, Rect textureRect)
		: this(GUIPositionType.Fixed, (int)screenRect.x, (int)screenRect.y, (int)screenRect.width, (int)screenRect.height, (int)textureRect.x, (int)textureRect.y, (int)textureRect.width, (int)textureRect.height)
	{

	}

	public GUIItem()
		:this(GUIPositionType.Fixed, 0, 0, 0, 0, 0, 0, 0, 0)
	{
	}

	/// <summary>
	/// The flag is set before the Fixed check, so Fixed items are marked initialized too, but only
	/// non-Fixed items reach the profile manager.
	/// </summary>
	public void InitProfile(GUIProfileManager profileManager)
	{
		if(profileInitialized)
			return;

		profileInitialized = true;

		InitTextureRect();

		if(this.positionType == GUIPositionType.Fixed)
		{
			return;
		}

		profileManager.UpdateWithProfile(this, guiProfiles);
	}

	/// <summary>
	/// Ignores profileInitialized and skips InitTextureRect, so each call reapplies the profile;
	/// Fixed items are still skipped.
	/// </summary>
	public void ForceInitProfile(GUIProfileManager profileManager)
	{
		if(this.positionType == GUIPositionType.Fixed)
		{
			return;
		}
		
		profileManager.UpdateWithProfile(this, guiProfiles);
	}


	/// <summary>
	/// Example: screenRect 64x32, textureCoord (128,0) and zero customTextureSize give textureRect
	/// (128,0,64,32).
	/// </summary>
	private void InitTextureRect()
	{
		if(textureRect.width == 0)
		{
			if(customTextureSize == Vector2.zero)
			{
				textureRect = new Rect(textureCoord.x, textureCoord.y, screenRect.width, screenRect.height);
			}
			else
			{
				textureRect = new Rect(textureCoord.x, textureCoord.y, customTextureSize.x, customTextureSize.y);
			}
		}
	}

	/// <summary>
	/// Needs spriteManager to be set, as Init does; otherwise it logs and returns null. The sprite
	/// size comes from realScreenRect in either branch, so realScreenRect must be filled before
	/// Init.
	/// </summary>
	private Sprite CreateSprite()
	{
        if (this.spriteManager == null)
		{
            Debug.Log("GUIItem.CreateSprite: spriteManager is null. Call Init() first");
            return null;
		}

		Sprite sprite = null;

		if(customTextureSize == Vector2.zero)
 		{
			sprite = spriteManager.AddSprite(realScreenRect.width, realScreenRect.height, textureRect);
		}
		else
		{
            sprite = spriteManager.AddSprite(realScreenRect.width, realScreenRect.height, textureRect);
		}

		// RealScreenPosition puts the screen y into the z component.
		sprite.SetOffset(RealScreenPosition);
		
		return sprite;
	}


	/// <summary>
	/// Does nothing before Init or after DeInit, when sprite or spriteManager is null.
	/// </summary>
	public void UpdateSprite()
	{
		if(spriteManager != null && sprite != null)
		{
			sprite.SetOffsetAndSize(RealScreenPosition, RealScreenSize);
		}
	}

	/// <summary>
	/// The flag is stored before sprite creation, so a disabled item is hidden right away. The
	/// single-argument Init uses the current field, which defaults to false.
	/// </summary>
	public void Init(SpriteManager spriteManager, bool enabled)
	{
		this.enabled = enabled;
		Init(spriteManager);
	}

	public void Init(SpriteManager spriteManager)
	{
        this.spriteManager = spriteManager;

        // The texture rect must exist before CreateSprite reads it.
        InitTextureRect();
        sprite = CreateSprite();
		
        if(this.enabled == false)
		{
			spriteManager.HideSprite(sprite);
		}

        UpdateButtonRect();
	}
	
	/// <summary>
	/// Both references are cleared, so color, UV and sprite updates become no-ops; a second call
	/// does nothing.
	/// </summary>
	public void DeInit()
	{
		if(spriteManager != null && sprite != null)
		{
			spriteManager.RemoveSprite(sprite);
			sprite = null;
			spriteManager = null;
		}
	}

	/// <summary>
	/// Clips screenRect to bounds and shrinks textureRect in the same proportion. Example:
	/// screenRect (0,0,100,50), textureRect (0,0,200,100) and bounds (20,0,100,50) give screen
	/// (20,0,80,50) and texture (40,0,160,100).
	/// </summary>
	public void UpdateWithBounds(GUIManager parent, Rect screenRect, Rect textureRect, Rect bounds, bool resetProfile)
	{
		float screenLeft = Mathf.Max(screenRect.xMin, bounds.xMin);
		float screenRight = Mathf.Min(screenRect.xMax, bounds.xMax);
		float screenTop = Mathf.Max(screenRect.yMin, bounds.yMin);
		float screenBottom = Mathf.Min(screenRect.yMax, bounds.yMax);

		if((screenLeft >= screenRight) || (screenTop >= screenBottom))
		{
			// With no overlap, the field is set directly and buttonRect is zeroed by hand;
			// textureRect keeps its old value.
			this.screenRect = new Rect(0, 0, 0, 0);
			this.buttonRect = new Rect(0, 0, 0, 0);
		}
		else
		{
			// screenRect.width and height cannot be zero here, because a zero-size rect always
			// takes the no-overlap branch.
			float textureLeft = textureRect.x + Mathf.Max(0, screenLeft - screenRect.xMin) * textureRect.width/screenRect.width;
			float textureWidth = (screenRight - screenLeft) * textureRect.width/screenRect.width;
			float textureTop = textureRect.y + Mathf.Max(0, screenTop - screenRect.yMin) * textureRect.height/screenRect.height;
			float textureHeight = (screenBottom - screenTop) * textureRect.height/screenRect.height;
		
			this.TextureRect = new Rect(textureLeft,
                                textureTop,
                                textureWidth,
                                textureHeight);

			this.ScreenRect = new Rect(screenLeft,
                                screenTop,
                                screenRight - screenLeft,
                                screenBottom - screenTop);
		}

		// This only clears the flag, so the next InitProfile call applies the profile again.
		if(resetProfile)
		{
			profileInitialized = false;
		}

        parent.RecalculateRectangle(this);
        
        UpdateSprite();
    }

	// this update is used when screen rect and texture offsets are updated
	public void RecalculateAndUpdateSprite(GUIManager parent)
	{
		parent.RecalculateRectangle(this);
        
        UpdateSprite();
	}		

	/// <summary>
	/// The properties refresh buttonRect and the sprite UVs but not the sprite size or position;
	/// call RecalculateAndUpdateSprite for that.
	/// </summary>
	public void SetRects(Rect screenRect, Rect textureRect)
	{
		this.ScreenRect = screenRect;
		this.TextureRect = textureRect;
	}


    public void SetColor(Color c)
    {
        if (sprite == null || spriteManager == null)
        {
            return;
        }
        sprite.SetColor(c);
    }

    public void SetColor(Color upLeft, Color upRight, Color downRight, Color downLeft)
    {
        if (sprite == null || spriteManager == null)
        {
            return;
        }
        sprite.SetColor(upLeft, upRight, downRight, downLeft);
    }


    /// <summary>
    /// Write-only, and ignored until a sprite exists.
    /// </summary>
    public int DrawLayer
    {
        set
        {
            if (sprite != null)
            {
                sprite.drawLayer = value;
            }
        }
    }

    public Sprite Sprite
    {
        get
        {
            return sprite;
        }
    }


	/// <summary>
	/// Example: screenRect (10,10,50,20) with border 5 gives (5,5,60,30); a negative border shrinks
	/// the area.
	/// </summary>
	public void UpdateButtonRect()
	{
		if(buttonBorder != 0)
		{
			buttonRect = new Rect(screenRect.x - buttonBorder,
			                      screenRect.y - buttonBorder,
			                      screenRect.width + 2 * buttonBorder,
			                      screenRect.height + 2 * buttonBorder);
		}
		else
		{
			buttonRect = screenRect;
		}
	}
	
	/// <summary>
	/// Returns true only for a Began touch inside buttonRect when buttonHoldTouch is set, which
	/// marks the touch as grabbed. Without buttonHoldTouch, touchID is never set, so later phases
	/// and non-immediate pushes never fire.
	/// </summary>
	public bool ProcessTouch(MyTouch touch)
	{
		if(enabled == false)
		{
			return false;
		}

		if(touch.phase == TouchPhase.Began)
		{
			// A second Began while a touch is held is ignored.
			if(touchID == -1)
			{
				if(buttonRect.Contains(touch.position))
				{
					if(buttonHoldTouch)
					{
						if(holdTouchCallback != null)
						{
							holdTouchCallback(touch);
						}
						touchID = touch.id;
					}
					if(buttonImmediate)
					{
						if(pushedCallback != null)
						{
							pushedCallback(touch);
						}
					}
					return buttonHoldTouch;
				}
			}
		}
		else
		{
			// For the held touch, the hold callback runs on every phase, and a non-immediate push
			// fires on each phase, not only on release.
			if(touchID != -1)
			{
				if(touchID == touch.id)
				{
					if(buttonHoldTouch)
					{
						if(holdTouchCallback != null)
						{
							holdTouchCallback(touch);
						}
					}
					if((touch.phase == TouchPhase.Ended) ||
					   (touch.phase == TouchPhase.Canceled))
					{
						// The touch is released before the push callback, so the callback sees the
						// button free.
						touchID = -1;
					}

					if(buttonImmediate == false)
					{
						if(pushedCallback != null)
						{
							pushedCallback(touch);
						}
					}
				}
			}		
		}
		
		return false;
	}



#endregion
#region IGUIPositionable implementation
    public Vector3 RealScreenPosition
    {
		get
		{
            return new Vector3(realScreenRect.xMin, 0, realScreenRect.yMin);
		}
    }
	

	public Vector2 RealScreenSize
    {
        get
        {
            return new Vector2(realScreenRect.width, realScreenRect.height);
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
			UpdateButtonRect();
		}
	}

	public Vector2 TexturePosition
	{
		get
		{
			return new Vector2(textureRect.x, textureRect.y);
		}
		
		// Only x and y change and the texture size is kept; the UVs are pushed only once a sprite
		// exists.
		set
		{
			textureRect.x = value.x;
			textureRect.y = value.y;
			
			if(sprite == null || spriteManager == null)
			{
				return;
			}
			spriteManager.SetSpriteUV(sprite, textureRect);
		}
	}

	public Rect TextureRect
	{
		get
		{
			return textureRect;
		}

		set
		{
			textureRect = value;
			
			if(sprite == null || spriteManager == null)
			{
				return;
			}
			spriteManager.SetSpriteUV(sprite, textureRect);
		}
	}

	public GUIPositionType PositionType { 
		get
		{
			return this.positionType;
		}
	}
	
	public GUIProfileID DefaultResolutionType
	{
		get
		{
			return GUIProfileID.Default;
		}
	}
	
	public GUIProfiles GUIProfiles
	{
		get
		{
			return this.guiProfiles;
		}
	}

	/// <summary>
	/// Before Init, the setter only stores the value. Disabling drops the held touch, so its later
	/// phases reach no callback.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return enabled;
		}
		set
		{
			if(value == enabled)
				return;

			enabled = value;
			
			if(sprite == null || spriteManager == null)
			{
				return;
			}

			if(enabled)
			{
				spriteManager.ShowSprite(sprite);
			}
			else
			{
				this.touchID = -1;
				spriteManager.HideSprite(sprite);
			}
		}
	}

	/// <summary>
	/// Reflects screenRect plus the border as of the last UpdateButtonRect, which runs in Init and
	/// in the ScreenRect setter.
	/// </summary>
	public Rect ButtonRect
	{
		get
		{
			return buttonRect;
		}
	}
	
#endregion
}
