using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the GUI's profile and sprite managers and the screen fade, and dispatches the touches of
/// Input.touches to the registered touch listeners.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public GUIFade fade = new GUIFade();
	public DrawOnGUICallback drawOnGUI;

	private GUIProfileManager profileManager = new GUIProfileManager();
	private SpriteManager spriteManager = new SpriteManager();
	private List<ITouchListener> touchListeners = new List<ITouchListener>();
	// The listener that took each finger's Began touch.
	private Dictionary<int, ITouchListener> touchOwners = new Dictionary<int, ITouchListener>();

	private void Start()
	{
		fade.Init(this);
	}

	/// <summary>realScreenRect is screenRect with y from the bottom of the screen.</summary>
	public void RecalculateRectangle(GUIItem item)
	{
		Rect r = item.screenRect;
		item.realScreenRect = new Rect(r.x, profileManager.ScreenHeight - r.y - r.height, r.width, r.height);
	}

	public void RecalculateRectangles(GUIItem[] items)
	{
		foreach(GUIItem item in items)
			RecalculateRectangle(item);
	}

	public void RecalculateAndUpdateSprites()
	{
		Gameplay gameplay = GameManager.Gameplay;
		if(gameplay != null)
			gameplay.gui.UpdateRectangles(this);
	}

	private void OnGUI()
	{
		if(drawOnGUI != null)
		{
			Gameplay gameplay = GameManager.Gameplay;
			drawOnGUI(gameplay != null && gameplay.gui.Enabled);
		}
	}

	public void AddTouchListener(ITouchListener listener)
	{
		if(!touchListeners.Contains(listener))
			touchListeners.Add(listener);
	}

	/// <summary>The listener also loses the touches it holds.</summary>
	public void RemoveTouchListener(ITouchListener listener)
	{
		touchListeners.Remove(listener);
		foreach(int id in new List<int>(touchOwners.Keys))
		{
			if(touchOwners[id] == listener)
				touchOwners.Remove(id);
		}
	}

	private void Update()
	{
		float screenHeight = profileManager.ScreenHeight;
		foreach(Touch t in Input.touches)
		{
			MyTouch touch = new MyTouch();
			touch.id = t.fingerId;
			touch.position = new Vector2(t.position.x, screenHeight - t.position.y);
			touch.deltaPosition = new Vector2(t.deltaPosition.x, -t.deltaPosition.y);
			touch.phase = t.phase;
			DispatchTouch(touch);
		}
	}

	/// <summary>
	/// A Began touch goes to the listeners in priority order until one takes it; that listener gets
	/// the finger's later phases.
	/// </summary>
	private void DispatchTouch(MyTouch touch)
	{
		if(touch.phase == TouchPhase.Began)
		{
			touchOwners.Remove(touch.id);
			// A copy, because listeners may add or remove listeners while they handle the touch.
			ITouchListener[] listeners = touchListeners.ToArray();
			Helpers.StableSort(listeners, new TouchListenerComparer());
			foreach(ITouchListener listener in listeners)
			{
				if(listener.BeginTouch(touch))
				{
					if(touchListeners.Contains(listener))
						touchOwners[touch.id] = listener;
					return;
				}
			}
			return;
		}

		ITouchListener owner;
		if(!touchOwners.TryGetValue(touch.id, out owner))
			return;

		if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
		{
			owner.ContinueTouch(touch);
		}
		else
		{
			touchOwners.Remove(touch.id);
			owner.EndTouch(touch);
		}
	}

	public GUIProfileManager ProfileManager
	{
		get { return profileManager; }
	}

	public SpriteManager SpriteManager
	{
		get { return spriteManager; }
	}
}
