/*
 * Turns touches into a virtual analog stick. A touch that starts inside the stick's square and
 * inside a fixed screen region claims the stick, and its finger id is tracked. Each position is
 * clamped to stickRange around the center and reported to the controller. Each frame the caller
 * runs BeginUpdate, passes each touch to UpdateWithTouch, then calls EndUpdate, which releases a
 * held stick whose finger sent nothing that frame. The base center can be moved and restored,
 * firing stickCenterChanged, and Bounds and SmallBounds give the rects of the base and the knob.
 */
using UnityEngine;
using System;

public class AnalogStick
{
	/// <summary>
	/// At 0 the padding term vanishes and buttonRect equals bounds whatever the profile scale.
	/// </summary>
	private const float buttonBorder = 0;
	
	/// <summary>
	/// True while a finger owns the stick; id then holds that finger's touch id, and it is -1 when
	/// the stick is free.
	/// </summary>
	private bool down;
    private Rect bounds;
	private Rect smallBounds;
	private Vector2 center;
    /// <summary>
    /// Center given to the constructor; ResetCenter returns to it and IsAtInitCenter compares with
    /// it.
    /// </summary>
    private Vector2 initCenter;
	private Vector2 currentPosition;
	private float size;
	private float smallSize;
	/// <summary>
	/// Largest distance the reported offset may be from center; GetRelativePosition clamps to it.
	/// </summary>
	private float stickRange;
	private int id;
	private AnalogStickType type;

    public IAnalogStickController controller;
    public AnalogStickCallback stickCenterChanged;
	
	/// <summary>
	/// Init runs before InitScreenRangeRect, and both read GUIManager.ProfileManager, so it must be
	/// ready before a stick is built.
	/// </summary>
	public AnalogStick(AnalogStickType type, Vector2 center, float size, float smallSize, float stickRange)
	{
		this.type = type;
		initCenter = this.center = center;
		currentPosition = center;
		this.size = size;
		this.smallSize = smallSize;
		this.stickRange = stickRange;
		Init();
        InitScreenRangeRect();
	}
	
	public AnalogStick(AnalogStickType type, float x, float y, float size, float smallSize, float stickRange)
	: this(type, new Vector2(x, y), size, smallSize, stickRange)
	{
	}
	
	private void Init()
	{
		currentPosition = center;
		down = false;
		id = -1;
		UpdateBounds();
	}

    /// <summary>
    /// The region is fixed from the screen size at construction and is not recomputed. Example: a
    /// 1000x500 screen and size 100 give borderSize 25; the move stick gets x 25..300 and y
    /// 300..475, and any other type gets x 700..975 with the same y.
    /// </summary>
    private void InitScreenRangeRect()
    {
        Vector2 screenSize = GameManager.GUIManager.ProfileManager.ScreenSize;
        float borderSize = size * 0.25f;
        if(type == AnalogStickType.MoveStick)
            screenRangeRect = new Rect(borderSize, screenSize.y * 0.6f, screenSize.x * 0.3f - borderSize, screenSize.y * 0.4f - borderSize);
        else
            screenRangeRect = new Rect(screenSize.x * 0.7f, screenSize.y * 0.6f, screenSize.x * 0.3f - borderSize, screenSize.y * 0.4f - borderSize);
    }
	
	/// <summary>
	/// Rebuilds the base and knob rects from center and currentPosition, and the hit rect from
	/// bounds scaled by the default profile's scale; call it after either point changes.
	/// </summary>
	private void UpdateBounds()
	{
		bounds = new Rect(center.x - size * 0.5f, center.y - size * 0.5f, size, size);
		smallBounds = new Rect(currentPosition.x - smallSize * 0.5f, currentPosition.y - smallSize * 0.5f, smallSize, smallSize);
        float profileScale = GameManager.GUIManager.ProfileManager.GetCurrentProfileScale(GUIProfileID.Default);
        buttonRect = new Rect(bounds.x - buttonBorder * profileScale, bounds.y - buttonBorder * profileScale, bounds.width + buttonBorder * profileScale, bounds.height + buttonBorder * profileScale);
	}
	
	/// <summary>
	/// Moves only the base: currentPosition keeps its screen point, so the knob stays where it was.
	/// An unchanged center returns early and fires no callback.
	/// </summary>
	public void SetCenter(Vector2 center)
	{
		if(this.center == center)
			return;
		
		this.center = center;
		UpdateBounds();

        if(stickCenterChanged != null)
            stickCenterChanged.Invoke();
	}

	/// <summary>
	/// Also snaps the knob back to the restored center. If center already equals initCenter it
	/// returns early and leaves the knob where it is.
	/// </summary>
	public void ResetCenter()
	{
		if(center == initCenter)
			return;
		
		center = initCenter;
		UpdateBounds();
        SetRelativePosition(Vector2.zero);

        if(stickCenterChanged != null)
            stickCenterChanged.Invoke();
	}
	
	/// <summary>
	/// Neither setter clamps to stickRange or changes bounds; SetPosition takes a screen point and
	/// SetRelativePosition takes an offset from center.
	/// </summary>
	public void SetPosition(Vector2 position)
	{
		currentPosition = position;
		smallBounds = new Rect(currentPosition.x - smallSize * 0.5f, currentPosition.y - smallSize * 0.5f, smallSize, smallSize);
	}
	
	public void SetRelativePosition(Vector2 position)
	{
		currentPosition = center + position;
		smallBounds = new Rect(currentPosition.x - smallSize * 0.5f, currentPosition.y - smallSize * 0.5f, smallSize, smallSize);
	}
	
	private bool IsInsideBounds(Vector2 position)
	{
		return bounds.Contains(position);
	}

    private bool IsInsideScreenRangeRect(Vector2 position)
    {
        return screenRangeRect.Contains(position);
    }

    private bool IsInsideButtonRect(Vector2 position)
    {
        return buttonRect.Contains(position);
    }
	
	/// <summary>
	/// Example: center (100,100), stickRange 50 and touch (180,160) give (80,60) with length 100,
	/// scaled down to (40,30). A touch exactly at center has length 0 and skips the division.
	/// </summary>
	private Vector2 GetRelativePosition(Vector2 position)
	{
		Vector2 relPos = position - center;
		
		float magnitude = relPos.magnitude;
		if(magnitude > stickRange)
		{
			relPos = relPos * stickRange / magnitude;
		}
		
		return relPos;
	}

    /// <summary>
    /// Set whenever a touch is consumed between BeginUpdate and EndUpdate.
    /// </summary>
    private bool updated;
    /// <summary>
    /// Returns true only when this stick consumed the touch. A new touch is claimed only while no
    /// finger holds the stick, and later phases act only for the stored id, so other fingers pass
    /// through.
    /// </summary>
    public bool UpdateWithTouch(MyTouch touch)
	{
        if(!enabled)
            return false;

        if(controller == null)
        {
            Debug.Log("AnalogStick.UpdateWithTouch: controller is null");
            return false;
        }

		if(touch.phase == TouchPhase.Began)
		{
			if(!down)
			{
                // Both rects must contain the touch, so the start point has to lie in the stick
                // square and in its screen region.
                down = IsInsideButtonRect(touch.position) && IsInsideScreenRangeRect(touch.position);

                if(down)
                {
                    id = touch.id;
                    controller.OnStickBegin(type, GetRelativePosition(touch.position));
                    updated = true;
                    return true;
                }
			}
		}
		else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
		{
            if(down && id == touch.id)
            {
                controller.SetStickInput(type, GetRelativePosition(touch.position), touch.deltaPosition);
                updated = true;
                return true;
            }
		}
		else if((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
		{
            if(down && id == touch.id)
            {
                down = false;
                id = -1;

                controller.OnStickEnd(type);
                updated = true;
                return true;
            }
		}

        return false;
	}

    public void BeginUpdate()
    {
        updated = false;
    }

    /// <summary>
    /// Releases a held stick whose finger sent no touch since BeginUpdate, so a lost finger does
    /// not leave the stick stuck down.
    /// </summary>
    public void EndUpdate()
    {
        if(down && !updated)
        {
            down = false;
            id = -1;
            controller.OnStickEnd(type);
        }
    }

    /// <summary>
    /// Frees the stick and calls OnStickEnd even when nothing was held.
    /// </summary>
    public void Reset()
    {
        down = false;
        id = -1;

        if(controller != null)
        {
            controller.OnStickEnd(type);
        }
    }

    private bool enabled = true;
    /// <summary>
    /// Turning this off stops UpdateWithTouch but does not release a held stick; the next EndUpdate
    /// does, because no touch marks it updated.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }

    public Rect Bounds
    {
        get
        {
            return bounds;
        }
    }

    public Rect SmallBounds
    {
        get
        {
            return smallBounds;
        }
    }

	public float Range
	{
		get
		{
			return stickRange;
		}
	}
	
	public bool IsActive
	{
		get
		{
			return down;
		}
	}

    public bool IsCentered
    {
        get
        {
            return currentPosition == center;
        }
    }

    public bool IsAtInitCenter
    {
        get
        {
            return center == initCenter;
        }
    }

    private Rect screenRangeRect;
    private Rect buttonRect;
}
