using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// The one scene helper: a player, the enemies manager, a camera with CameraScript and its fade plane,
/// the GUI manager, the gameplay with its GUI, sound, bullets and animations; the game's log is captured.
public class Scene : IDisposable
{
	public Player player;
	public EnemiesManager enemies;
	public CameraScript cameraScript;
	public GUIManager guiManager;
	public Gameplay gameplay;
	public StringWriter log = new StringWriter();
	private TextWriter console = Console.Out;

	public Scene() : this(true) { }

	public Scene(bool withPlayer)
	{
		Engine.Reset();
		GameManager.PauseGame(false);
		GameManager.Profile = new Profile();
		Console.SetOut(log);
		if(withPlayer)
		{
			GameObject p = new GameObject("Player");
			p.tag = "Player";
			p.AddComponent<CharacterController>();
			player = p.AddComponent<Player>();
		}
		enemies = new GameObject("Enemies").AddComponent<EnemiesManager>();
		GameObject c = new GameObject("Camera");
		c.active = false;
		c.tag = "MainCamera";
		c.AddComponent<Camera>();
		cameraScript = c.AddComponent<CameraScript>();
		GameObject plane = new GameObject("FadePlane");
		plane.AddComponent<Renderer>().sharedMaterial = new Material();
		cameraScript.fade.plane = plane;
		c.active = true;
		guiManager = new GameObject("GUI").AddComponent<GUIManager>();
		guiManager.fade.fadeAtStart = false;
		gameplay = new GameObject("Gameplay").AddComponent<Gameplay>();
		new GameObject("Audio").AddComponent<AudioManager>();
		new GameObject("Bullets").AddComponent<BulletsProxy>();
		new GameObject("Animations").AddComponent<Animations>();
	}

	public void Run(float seconds)
	{
		for(int i = (int)System.Math.Round(seconds / 0.02f); i > 0; i--) { Engine.Frame(0.02f); }
	}

	/// A touch at GUI coordinates (y down), as the host hands it to the engine (y up).
	public static void Touch(int id, float x, float y, TouchPhase phase)
	{
		Touch t = new Touch();
		t.fingerId = id;
		t.position = new Vector2(x, Screen.height - y);
		t.phase = phase;
		Input.touches = new Touch[] { t };
	}

	public static GameObject Box(string name, Vector3 pos, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	public static EnemyScript Enemy(string id, Vector3 pos)
	{
		GameObject go = new GameObject(id);
		go.transform.position = pos;
		go.AddComponent<CharacterController>();
		EnemyScript e = go.AddComponent<EnemyScript>();
		e.id = id;
		return e;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Input.touches = new Touch[0];
		Engine.Reset();
	}
}
