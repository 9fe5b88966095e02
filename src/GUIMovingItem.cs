/*
 * Slides a GUI item between an offscreen start rectangle and its laid-out target with an ease-out
 * curve. Init must run first: it takes the item's current rectangle as the target, computes the
 * start and parks the item there. Reset begins a slide in or out after a delay. Each frame, Update
 * fires the callback when the slide ends and writes the interpolated rectangle to the item, while
 * Push hit-tests it.
 */
using UnityEngine;

[System.Serializable]
public class GUIMovingItem {
	/// <summary>
	/// Slide time in seconds, in and out.
	/// </summary>
	public const float duration = 0.5f;

	/// <summary>
	/// Extra pixels past the screen edge where the start rectangle is parked.
	/// </summary>
	private const int border = 10;
	private static GUIMovingItem dummyMovingItem = new GUIMovingItem(new Rect(), InitialPosition.Up, 0, 0);

	public enum InitialPosition {Current = 0, Left, Right, Up, Down}	
	
	private IGUIItem item;
	private InitialPosition initPosition;
	private Rect initRect;
	private Rect targetRect;
	public float delayOn;
	public float delayOff;
	private float timeStart;
	private bool finished = true;
	/// <summary>
	/// 1 while sliding in, -1 while sliding out, 0 before any Reset, which makes Progress 0 and
	/// Push false.
	/// </summary>
	private int factor;
	public GUIMovingItemCallback finishedCallback;
	
		
	public GUIMovingItem(Rect rect, InitialPosition initPosition, float delayOn, float delayOff) {
		this.item = new GUIRect(GUIPositionType.CenterScale, rect);
		this.initPosition = initPosition;
		this.delayOn = delayOn;
		this.delayOff = delayOff;
	}
	
	public GUIMovingItem(float x, float y, float w, float h, InitialPosition initPosition, float delayOn, float delayOff): this(new Rect(x, y, w, h), initPosition, delayOn, delayOff) {}
	
	public GUIMovingItem(IGUIItem item, InitialPosition initPosition, float delayOn, float delayOff) {
		this.item = item;
		this.initPosition = initPosition;
		this.delayOn = delayOn;
		this.delayOff = delayOff;
	}
	
	public void Init(GUIManager parent) {
		item.InitProfile(parent.ProfileManager);	
		targetRect = item.ScreenRect;
		CalculateInitRect(parent);
		item.ScreenRect = initRect;
	}
	
	public void RecalculateInitRect(GUIManager parent) {
		targetRect = item.ScreenRect;
		CalculateInitRect(parent);
	}
	
	private void CalculateInitRect(GUIManager parent) {
		// Current keeps the start equal to the target, so the item does not move; Left with width
		// 200 gives x = -210.
		initRect = targetRect;
		switch (initPosition) {
			case InitialPosition.Left: 
				initRect.x = -initRect.width - border;
				break;
			case InitialPosition.Right:
				initRect.x = parent.ProfileManager.ScreenWidth + border;
				break;
			case InitialPosition.Up:
				initRect.y = -initRect.height - border;
				break;
			case InitialPosition.Down:
				initRect.y = parent.ProfileManager.ScreenHeight + border;
				break;
		}
	}
	
	public void Reset(bool enabled) {
		if (enabled) {
			// timeStart lies in the future, so Progress stays clamped to 0 until the delay passes.
			timeStart = GameManager.GameTime + delayOn;
			factor = 1;
		}
		else {
			timeStart = GameManager.GameTime + delayOff;
			factor = -1;
		}	
			
		finished = false;
	}

	public void Update() {
		if ((!finished) && (GameManager.GameTime - timeStart > duration)) {
			finished = true;
			if (finishedCallback != null) {
				// Passes 1 after sliding in, 0 after sliding out.
				finishedCallback(factor == 1? 1: 0);
			}
		}
			
		item.ScreenRect = this.Rect;
	}
	
	public bool Push(Vector2 pos) {
		// Items never reset, or finished sliding out, take no clicks; items still moving can.
		if ((factor == 0) || ((factor == -1) && (GameManager.GameTime - timeStart > duration))) {
			return false;
		}
		
		if (this.Rect.Contains(pos)) {
			return true;
		}
			
		return false;
	}
	
	private static float ProgressCurve(float t) {
		// Quartic ease-out: t = 0.5 gives 1 - 0.0625 = 0.9375.
		return 1 - Mathf.Pow(1 - t, 4);
	}
	
	private float Progress {
		get {
			if (factor == 1) {
				return Mathf.Clamp01((GameManager.GameTime - timeStart) / duration);
			}
			else if (factor == -1) {
				// Reversed progress, so sliding out runs from the target back to the start.
				return 1 - Mathf.Clamp01((GameManager.GameTime - timeStart) / duration);	
			}
			else {
				return 0;
			}
		}
	}
	
	public Rect Rect {
		get {
			return Helpers.Lerp(initRect, targetRect, ProgressCurve(Progress));
		}
	}
	
	public string ID {
		get {
			return item.ID;
		}
	}
	
	public IGUIItem Item {
		get {
			return item;
		}
	}
	
	public static GUIMovingItem DummyMovingItem {
		get {
			return dummyMovingItem;
		}
	}
}
