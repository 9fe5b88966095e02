// The host example: builds a small scene in code, runs frames and walks the player into a trigger with a
// touch on the move stick: the trigger shows an object and stops the player. With the argument "analytics" it sends the analytics events instead.
using System.Threading;
using UnityEngine;

public class Program
{
	public static void Main(string[] args)
	{
		if(args.Length > 0 && args[0] == "analytics")
		{
			GameAnalytics.FirstStart();
			GameAnalytics.HeartBeat();
			GameAnalytics.SendNagAnalytics(NagAnalyticsEvent.Open, "example", 0);
			Thread.Sleep(1000);
			return;
		}

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<Player>();
		new GameObject("Enemies").AddComponent<EnemiesManager>();
		GameObject camera = new GameObject("Camera");
		camera.active = false;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject plane = new GameObject("FadePlane");
		plane.AddComponent<Renderer>().sharedMaterial = new Material();
		camera.AddComponent<CameraScript>().fade.plane = plane;
		camera.active = true;
		new GameObject("GUI").AddComponent<GUIManager>();
		new GameObject("Gameplay").AddComponent<Gameplay>();

		GameObject treasure = new GameObject("Treasure");
		treasure.active = false;
		GameObject zone = new GameObject("TreasureZone");
		zone.transform.position = new Vector3(0, 0, 20);
		zone.AddComponent<BoxCollider>().size = new Vector3(10, 4, 10);
		Action show = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		show.Type = ActionParamsType.ActivateObject;
		(show.actionParams as ActivateObjectAP).gameObject = treasure;
		Action stop = ScriptableObject.CreateInstance(typeof(Action)) as Action;
		stop.Type = ActionParamsType.ActivatePlayer;
		(stop.actionParams as ActivatePlayerAP).movement = false;
		zone.AddComponent<Trigger>().actions = new Action[] { show, stop };

		// a finger on the move stick (bottom left), pushed up: the player walks forward
		Touch touch = new Touch();
		touch.position = new Vector2(72, 64);
		for(int frame = 0; frame < 60; frame++)
		{
			Input.touches = new Touch[] { touch };
			Engine.Frame(0.02f);
			touch.phase = TouchPhase.Stationary;
			touch.position = new Vector2(72, 100);
			if(frame % 10 == 0)
				Debug.Log("Example: player at " + player.transform.position + ", treasure shown: " + treasure.active);
		}
		Debug.Log("Example: player at " + player.transform.position + ", treasure shown: " + treasure.active);
	}
}
