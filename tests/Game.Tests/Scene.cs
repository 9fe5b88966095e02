/*
 * Builds a fresh game world for each test and tears it down again. The constructor resets the
 * engine, unpauses, installs a new Profile and redirects the console into log before creating any
 * objects, and Dispose undoes that. Run and Tap advance time in fixed 0.02-second frames. Because
 * this engine state is global, the assembly attribute stops tests from running in parallel.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// The one scene helper: a player, the enemies manager, a camera with CameraScript and its fade plane,
/// the GUI manager, the gameplay with its GUI, sound, bullets and animations; the game's log is captured.
/// It also holds the helpers that several test files share.
public class Scene : System.IDisposable
{
	public Player player;
	public EnemiesManager enemies;
	public CameraScript cameraScript;
	public GUIManager guiManager;
	public Gameplay gameplay;
	/// <summary>
	/// Everything written to the console while the scene lives lands here; tests search it for
	/// markers such as "Sound.Play" or expected error text.
	/// </summary>
	public StringWriter log = new StringWriter();
	/// <summary>
	/// Field initializers run before the constructor body, so this holds the original writer before
	/// SetOut replaces it, and Dispose can restore it.
	/// </summary>
	private TextWriter console = System.Console.Out;

	public Scene() : this(true)
	{
	}

	/// <summary>
	/// With withPlayer false, player stays null.
	/// </summary>
	public Scene(bool withPlayer)
	{
		Engine.Reset();
		GameManager.PauseGame(false);
		GameManager.Profile = new Profile();
		// Redirecting before any object is created means messages logged while the scene is built
		// are captured too.
		System.Console.SetOut(log);
		if(withPlayer)
		{
			GameObject playerObject = new GameObject("Player");
			playerObject.tag = "Player";
			playerObject.AddComponent<CharacterController>();
			player = playerObject.AddComponent<Player>();
		}
		enemies = new GameObject("Enemies").AddComponent<EnemiesManager>();
		// The camera object stays inactive until its tag, Camera, CameraScript and fade plane are
		// all set, and it is switched on last.
		GameObject cameraObject = Off("Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraScript = cameraObject.AddComponent<CameraScript>();
		GameObject plane = new GameObject("FadePlane");
		plane.AddComponent<Renderer>().sharedMaterial = new Material();
		cameraScript.fade.plane = plane;
		cameraObject.active = true;
		guiManager = new GameObject("GUI").AddComponent<GUIManager>();
		guiManager.fade.fadeAtStart = false;
		gameplay = new GameObject("Gameplay").AddComponent<Gameplay>();
		new GameObject("Audio").AddComponent<AudioManager>();
		new GameObject("Bullets").AddComponent<BulletsProxy>();
		new GameObject("Animations").AddComponent<Animations>();
	}

	public void Run(float seconds)
	{
		// Durations round to whole 0.02-second frames: Run(0.1f) runs 5 frames and Run(1.2f) runs
		// 60; zero or a negative duration runs none.
		for(int frame = (int)System.Math.Round(seconds / 0.02f); frame > 0; frame--)
		{
			Engine.Frame(0.02f);
		}
	}

	/// A touch at GUI coordinates (y down), as the host hands it to the engine (y up).
	public static void Touch(int fingerId, float x, float y, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.fingerId = fingerId;
		// Flips y because GUI coordinates grow downward: on a screen 480 high, y 100 becomes 380.
		touch.position = new Vector2(x, Screen.height - y);
		touch.phase = phase;
		// Replaces the whole touch array, so only this one finger is down.
		Input.touches = new Touch[] { touch };
	}

	/// One frame for each phase of the finger at GUI coordinates, then the finger is lifted.
	public static void Tap(int fingerId, float x, float y, params TouchPhase[] phases)
	{
		foreach(TouchPhase phase in phases)
		{
			Touch(fingerId, x, y, phase);
			Engine.Frame(0.02f);
		}
		// Clearing the touches afterwards keeps the finger from staying down into later frames.
		Input.touches = null;
	}

	public static void Tap(Rect rect)
	{
		// Taps the centre with finger 0 for a single Began frame: Rect(200, 100, 10, 10) is tapped
		// at (205, 105).
		Tap(0, rect.x + rect.width / 2, rect.y + rect.height / 2, TouchPhase.Began);
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes when the two points are less than 0.02 units apart; the failure message shows the
		// actual value first.
		Assert.True((expected - actual).magnitude < 0.02f, actual + " != " + expected);
	}

	public static GameObject Off(string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.active = false;
		return gameObject;
	}

	public static Action Act(float delay, ActionParams actionParams)
	{
		Action action = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		action.delay = delay;
		action.actionParams = actionParams;
		return action;
	}

	public static Action Act(float delay, ActionParamsType type)
	{
		Action action = Act(delay, (ActionParams)null);
		// ActivateObject casts actionParams to ActivateObjectAP right after this call, so setting
		// Type is relied on to replace the null params with ones of the matching kind.
		action.Type = type;
		return action;
	}

	public static Action ActivateObject(float delay, GameObject gameObject, bool activate)
	{
		Action action = Act(delay, ActionParamsType.ActivateObject);
		ActivateObjectAP actionParams = (ActivateObjectAP)action.actionParams;
		actionParams.gameObject = gameObject;
		actionParams.activate = activate;
		return action;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	public static EnemyScript Enemy(string id, Vector3 position)
	{
		// The object is active at creation and named after its id; tests look enemies up by that
		// id.
		GameObject gameObject = new GameObject(id);
		gameObject.transform.position = position;
		gameObject.AddComponent<CharacterController>();
		EnemyScript enemy = gameObject.AddComponent<EnemyScript>();
		enemy.id = id;
		return enemy;
	}

	public void Dispose()
	{
		System.Console.SetOut(console);
		Input.touches = new Touch[0];
		// Restores the console first, then clears touches and resets the engine so that no state
		// reaches the next scene.
		Engine.Reset();
	}
}
