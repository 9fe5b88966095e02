/// <summary>
/// Delegates for the GUI: button and full-screen taps, sticks, moving items and OnGUI drawing.
/// </summary>
public delegate void GUIButtonCallback(MyTouch touch);

public delegate void FullScreenListenerCallback(MyTouch touch);

public delegate void GUICallback();

public delegate void GUIMovingItemCallback(int value);

public delegate void AnalogStickCallback();

public delegate void DrawOnGUICallback(bool showGameplayGUI);
