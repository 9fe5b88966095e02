using UnityEngine;

/// <summary>
/// Static access to the scene's managers (found once and kept while they live), the profile, pause
/// state and game time, and the analytics transport.
/// </summary>
public class GameManager
{
	public static Profile Profile = new Profile();

	private static Player player;
	private static EnemiesManager enemies;
	private static Gameplay gameplay;
	private static GUIManager guiManager;
	private static CameraScript cameraScript;
	private static AudioManager audioManager;
	private static Animations animations;
	private static BulletsProxy bullets;

	private static bool paused;
	private static float pauseStart;
	private static float pausedTime;

	public static Player Player
	{
		get { return Find(ref player); }
	}

	public static EnemiesManager Enemies
	{
		get { return Find(ref enemies); }
	}

	public static Gameplay Gameplay
	{
		get { return Find(ref gameplay); }
	}

	public static GUIManager GUIManager
	{
		get { return Find(ref guiManager); }
	}

	public static CameraScript CameraScript
	{
		get { return Find(ref cameraScript); }
	}

	public static AudioManager AudioManager
	{
		get { return Find(ref audioManager); }
	}

	public static Animations Animations
	{
		get { return Find(ref animations); }
	}

	public static BulletsProxy Bullets
	{
		get { return Find(ref bullets); }
	}

	// Finds the scene's one instance and keeps it while it lives.
	private static T Find<T>(ref T cached) where T : Object
	{
		if(cached == null) cached = SearchUtils.FindScriptOfType(typeof(T)) as T;
		return cached;
	}

	public static bool Paused
	{
		get { return paused; }
	}

	public static void PauseGame(bool pause)
	{
		if(pause && !paused)
			pauseStart = Time.time;
		else if(!pause && paused)
			pausedTime += Time.time - pauseStart;
		paused = pause;

		foreach(Object o in SearchUtils.FindScriptsOfType(typeof(IPause)))
			(o as IPause).Pause(pause);
	}

	/// <summary>Time.time less the time spent paused; it stands still while paused.</summary>
	public static float GameTime
	{
		get { return (paused ? pauseStart : Time.time) - pausedTime; }
	}

	/// <summary>
	/// Posts the body. wait (first start) blocks until the answer comes, at most 5 s; otherwise the
	/// request runs on its own.
	/// </summary>
	public static void SendPostData(string url, string data, bool wait)
	{
		WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(data));
		if(!wait)
			return;

		System.DateTime end = System.DateTime.Now.AddSeconds(5);
		while(!www.isDone && System.DateTime.Now < end)
			System.Threading.Thread.Sleep(10);

		if(!www.isDone)
			Debug.Log("GameManager.SendPostData: no answer from " + url);
		else if(!string.IsNullOrEmpty(www.error))
			Debug.Log("GameManager.SendPostData: " + www.error);
	}

	public static void SendPostData(string url, string[] keysAndValues)
	{
		WWWForm form = new WWWForm();
		for(int i = 0; i + 1 < keysAndValues.Length; i += 2)
			form.AddField(keysAndValues[i], keysAndValues[i + 1]);
		new WWW(url, form);
	}
}
