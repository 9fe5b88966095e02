/*
 * Checks shared game services on a Scene. It covers difficulty and graphics-quality values picked
 * from global state, font choice by scale, object and script searches, distance helpers and debug
 * lines. It also covers how pausing holds triggers, animations, game time and the back key.
 * Several steps change global state, such as difficulty, device generation or held keys, and later
 * steps in the same test depend on it.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class CoreTests
{
	static GameObject Child(GameObject parent, string tag)
	{
		GameObject child = new GameObject();
		child.transform.parent = parent.transform;
		child.tag = tag;
		return child;
	}

	static void Press(KeyCode key)
	{
		// Holding the key for one frame and releasing it for the next gives exactly one down edge.
		Input.SetKey(key, true);
		Engine.Frame(0.02f);
		Input.SetKey(key, false);
		Engine.Frame(0.02f);
	}

	[Fact]
	public void DifficultyFromProfileOrHard()
	{
		using(Scene scene = new Scene())
		{
			DSFloat floatSetting = new DSFloat(1, 2, 3);
			DSInt intSetting = new DSInt(1, 2, 3);
			DSVector2 vector2Setting = new DSVector2(Vector2.one, Vector2.one * 2, Vector2.one * 3);
			DSVector3 vector3Setting = new DSVector3(Vector3.one, Vector3.one * 2, Vector3.one * 3);
			Profile profile = GameManager.Profile;
			System.Func<string> values = delegate
			{
				// Each setting reads the difficulty only on Init, so all four are re-initialised
				// before every read.
				floatSetting.Init();
				intSetting.Init();
				vector2Setting.Init();
				vector3Setting.Init();
				return floatSetting.value + "" + intSetting.value + vector2Setting.value.y + vector3Setting.value.z;
			};
			profile.Difficulty = DifficultyLevel.Easy;
			Equal("1111", values());
			profile.Difficulty = DifficultyLevel.Hard;
			Equal("3333", values());
			profile.Difficulty = DifficultyLevel.Normal;
			Equal("2222", values());
			scene.gameplay.gameplayType = GameplayType.Challenge;
			// Challenge and Arena play force the hard value even with the profile on Normal or
			// Easy. Once the gameplay object is destroyed, the profile's Easy applies again.
			Equal("3333", values());
			profile.Difficulty = DifficultyLevel.Easy;
			scene.gameplay.gameplayType = GameplayType.Arena;
			Equal("3333", values());
			Object.Destroy(scene.gameplay.gameObject);
			Equal("1111", values());
		}
	}

	[Fact]
	public void GraphicsQualityByGeneration()
	{
		// DeviceGeneration is global, so it is saved and restored around the scene.
		GraphicsQualityDeviceGeneration saved = GraphicsQualityManager.DeviceGeneration;
		using(Scene scene = new Scene())
		{
			GQInt quality = new GQInt(0);
			quality.old = 1;
			quality.current = 2;
			quality.next = 3;
			GQGameObject qualityObject = new GQGameObject();
			GameObject[] objects = { qualityObject.old = new GameObject(), qualityObject.current = new GameObject(), qualityObject.next = new GameObject() };
			for(int generation = 0; generation < 3; generation++)
			{
				GraphicsQualityManager.DeviceGeneration = (GraphicsQualityDeviceGeneration)generation;
				// Generations 0, 1 and 2 pick old, current and next in turn.
				Equal(generation + 1, quality.Value);
				Same(objects[generation], qualityObject.Value);
			}
		}
		GraphicsQualityManager.DeviceGeneration = saved;
	}

	[Fact]
	public void UnityFontByScale()
	{
		using(Scene scene = new Scene())
		{
			UnityFont font = new UnityFont();
			font.font = new Font();
			font.font2x = new Font();
			font.font3x = new Font();
			font.font4x = new Font();
			font.font15x = new Font();
			Same(font.font2x, font.Get(2));
			Same(font.font3x, font.Get(3));
			Same(font.font4x, font.Get(4));
			Same(font.font15x, font.Get(15));
			Same(font.font, font.Get(1));
		}
	}

	[Fact]
	public void SearchScriptsObjectsManagers()
	{
		using(Scene scene = new Scene())
		{
			Same(scene.player, GameManager.Player);
			Same(scene.cameraScript, GameManager.CameraScript);
			ActionsOwner owner = ScriptableObject.CreateInstance(typeof(ActionsOwner)) as ActionsOwner;
			GameObject active = new GameObject("T");
			GameObject inactive = new GameObject("T");
			active.tag = "Finish";
			inactive.tag = "Finish";
			Trigger trigger = active.AddComponent<Trigger>();
			inactive.AddComponent<Trigger>();
			inactive.active = false;
			// The inactive object is left out of each search, while the ScriptableObject owner is
			// found after the Trigger.
			Equal(new Object[] { trigger, owner }, SearchUtils.FindScriptsOfType(typeof(IItemsOwner<Action>)));
			Same(trigger, SearchUtils.FindScriptOfType(typeof(IItemsOwner<Action>)));
			Same(owner, SearchUtils.FindScriptOfType(typeof(ActionsOwner)));
			Same(active, SearchUtils.FindObjectWithName("T"));
			Single(SearchUtils.FindObjectsWithName("T"));
			Same(active, SearchUtils.FindObjectWithTag("Finish"));
			Single(SearchUtils.FindObjectsWithTag("Finish"));
			Object.Destroy(scene.player.gameObject);
			Null(GameManager.Player);
			GameObject root = new GameObject();
			GameObject child = Child(root, "Untagged");
			GameObject grandchild = Child(child, "X");
			GameObject secondChild = Child(root, "X");
			DebugUtils onRoot = root.AddComponent<DebugUtils>();
			DebugUtils onGrandchild = grandchild.AddComponent<DebugUtils>();
			DebugUtils onSecondChild = secondChild.AddComponent<DebugUtils>();
			// The single search returns the direct child's script ahead of the grandchild's and
			// the root's own. The list walks root, grandchild, then second child.
			Same(onSecondChild, SearchUtils.FindChildScriptOfType(root.transform, typeof(DebugUtils)));
			Equal(new MonoBehaviour[] { onRoot, onGrandchild, onSecondChild }, SearchUtils.FindChildrenScriptsOfType(root.transform, typeof(DebugUtils)));
			Object.Destroy(onSecondChild);
			Same(onGrandchild, SearchUtils.FindChildScriptOfType(root.transform, typeof(DebugUtils)));
			// The tag search finds the grandchild before the second child also tagged X. It checks
			// the root itself once the root carries the tag.
			Same(grandchild, SearchUtils.FindChildWithTag(root.transform, "X"));
			Null(SearchUtils.FindChildWithTag(root.transform, "Y"));
			root.tag = "X";
			Same(root, SearchUtils.FindChildWithTag(root.transform, "X"));
		}
	}

	[Fact]
	public void DistRangesAndDebugLines()
	{
		using(Scene scene = new Scene())
		{
			// The XZ check is strict and ignores y: (3, 4) at distance exactly 5 is out, while (3,
			// 3.9) at about 4.94 is in.
			False(Dist.IsInRangeXZ(new Vector3(3, 0, 4), 5));
			True(Dist.IsInRangeXZ(new Vector3(3, 99, 3.9f), 5));
			// The Abs variant compares each axis with the limit inclusively: (5, -5) is in, z -5.1
			// is out.
			True(Dist.IsInRangeAbsXZ(new Vector3(5, 99, -5), 5));
			False(Dist.IsInRangeAbsXZ(new Vector3(0, 0, -5.1f), 5));
			DebugUtils.DrawCross(new Vector3(1, 2, 3), 2);
			Transform frame = new GameObject().transform;
			frame.position = new Vector3(10, 0, 0);
			frame.rotation = Quaternion.Euler(0, 90, 0);
			frame.localScale = Vector3.one * 2;
			DebugUtils.DrawRect(new Rect(0, 0, 1, 2), frame);
			DebugUtils.DrawRect(new Rect(0, 0, 1, 2), Color.red);
			// Formatting is stripped so the log reads as plain coordinates. The cross gives three
			// lines of length 4 through (1, 2, 3), the framed rect gives four closing edges, and
			// the Color overload logs none.
			string lines = scene.log.ToString().Replace("Debug.DrawLine: ", "").Replace(".0", "").Replace(" -> ", ">").Replace(", ", ",").Replace("\n", " ");
			Equal("(-1,2,3)>(3,2,3) (1,0,3)>(1,4,3) (1,2,1)>(1,2,5) (10,0,0)>(14,0,0) (14,0,0)>(14,0,-2) (14,0,-2)>(10,0,-2) (10,0,-2)>(10,0,0) ", lines);
		}
	}

	[Fact]
	public void PauseHoldsTriggerAnimationsTime()
	{
		using(Scene scene = new Scene())
		{
			GameObject first = Scene.Off("First");
			GameObject second = Scene.Off("Second");
			GameObject animated = new GameObject("Animated");
			Trigger trigger = Scene.Box("Trigger", Vector3.zero, Vector3.one * 4).AddComponent<Trigger>();
			trigger.actions = new Action[] { Scene.ActivateObject(0, first, true), Scene.ActivateObject(1, second, true) };
			Animation animation = animated.AddComponent<Animation>();
			animation.AddState("run").enabled = true;
			animation.AddState("idle");
			animated.AddComponent<AnimationPauseScript>();
			scene.Run(0.5f);
			True(first.active);
			float gameTime = GameManager.GameTime;
			GameManager.PauseGame(true);
			True(trigger.IsPaused);
			False(animation["run"].enabled);
			scene.Run(1);
			False(second.active);
			// A second of running while paused neither fires the second action nor moves game
			// time.
			Equal(gameTime, GameManager.GameTime);
			GameManager.PauseGame(false);
			True(animation["run"].enabled);
			// Unpausing re-enables only the state that was playing, so idle stays off.
			False(animation["idle"].enabled);
			scene.Run(0.1f);
			True(second.active);
			InRange(GameManager.GameTime - gameTime, 0.099f, 0.101f);
		}
	}

	[Fact]
	public void BackKeyPausesAndGoesBack()
	{
		using(Scene scene = new Scene())
		{
			GameObject back = new GameObject();
			back.AddComponent<BackButtonAction>();
			scene.Run(0.1f);
			InGameMenu menu = scene.gameplay.inGameMenu;
			menu.subPage = "x";
			Press(KeyCode.Escape);
			True(GameManager.Paused);
			Null(menu.subPage);
			// Escape is held from here, so the next Press sets a key that is already down and
			// makes no fresh press, and the sub-page stays.
			Input.SetKey(KeyCode.Escape, true);
			scene.Run(0.02f);
			menu.subPage = "x";
			scene.Run(0.1f);
			Press(KeyCode.Escape);
			Equal("x", menu.subPage);
			GameManager.PauseGame(false);
			scene.gameplay.gui.Enabled = false;
			menu.subPage = "x";
			Press(KeyCode.Menu);
			back.SendMessage("OnApplicationPause", true);
			// With the gameplay GUI disabled, neither Menu nor losing focus pauses, though the
			// sub-page ends up cleared.
			False(GameManager.Paused);
			Null(menu.subPage);
			scene.gameplay.gui.Enabled = true;
			back.SendMessage("OnApplicationPause", true);
			True(GameManager.Paused);
			GameManager.PauseGame(false);
			scene.gameplay.inGameMenu = null;
			// Even without an in-game menu, Escape still pauses.
			Press(KeyCode.Escape);
			True(GameManager.Paused);
		}
	}
}
