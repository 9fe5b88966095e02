/*
 * Drives CameraScript through a Scene and checks where the camera ends up: following the player at
 * its base offset, blending to and from custom views, stepping the field of view, scaling
 * distance, answering frustum and screen queries, and running fades. Positions are read after
 * scene.Run advances time, so the expected values are midpoints or end points of those blends.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class CameraTests
{
	[Fact]
	public void RigFollowsBlendsToCustomAndBack()
	{
		using(Scene scene = new Scene())
		{
			CameraScript cameraScript = scene.cameraScript;
			Transform camera = cameraScript.transform;
			Transform player = scene.player.transform;
			Vector3 offset = cameraScript.cameraPositions[0].offset;
			Vector3 customPosition = new Vector3(0, 20, 0);
			Vector3 customTarget = new Vector3(0, 0, 30);
			player.position = new Vector3(10, 0, 5);
			scene.Run(0.1f);
			// While following, the camera sits at the player's position minus the base offset and
			// looks along that offset.
			Scene.Near(player.position - offset, camera.position);
			Scene.Near(offset.normalized, camera.forward);
			Vector3 basePosition = camera.position;
			cameraScript.SetCustomPosition(customPosition, customTarget, 1);
			scene.Run(0.5f);
			// Half of the 1 s blend has passed, so the camera is midway between the base view and
			// the custom one.
			Scene.Near((basePosition + customPosition) * 0.5f, camera.position);
			scene.Run(0.6f);
			Scene.Near(customPosition, camera.position);
			Scene.Near((customTarget - customPosition).normalized, camera.forward);
			cameraScript.SetBasePosition(-1, 1);
			scene.Run(0.5f);
			Scene.Near((basePosition + customPosition) * 0.5f, camera.position);
			scene.Run(0.6f);
			player.position = Vector3.zero;
			// Once the blend back is over the camera follows the player again, so a player at the
			// origin puts it at -offset.
			scene.Run(0.02f);
			Scene.Near(-offset, camera.position);
		}
	}

	[Fact]
	public void CustomViewsBlendFromEachOtherWithoutJumps()
	{
		using(Scene scene = new Scene())
		{
			CameraScript cameraScript = scene.cameraScript;
			Transform camera = cameraScript.transform;
			Transform position = new GameObject("Position").transform;
			Transform target = new GameObject("Target").transform;
			position.position = new Vector3(0, 30, 0);
			target.position = new Vector3(0, 0, 40);
			scene.Run(0.02f);
			cameraScript.SetCustomPosition(position, null, target, 0);
			// Given transforms, the custom view tracks them: moving the position transform 5 to
			// the right moves the camera on the next frame.
			scene.Run(0.02f);
			position.position += Vector3.right * 5;
			scene.Run(0.02f);
			Scene.Near(position.position, camera.position);
			Vector3 secondPosition = new Vector3(20, 10, 0);
			cameraScript.SetCustomPosition(secondPosition, target.position, 1);
			scene.Run(0.5f);
			Vector3 halfway = camera.position;
			Vector3 baseOffsetView = target.position - cameraScript.cameraPositions[0].offset;
			// The new blend starts from the moved transform's position, not its first one, so the
			// camera does not jump.
			Scene.Near((position.position + secondPosition) * 0.5f, halfway);
			// With a null position, the view becomes the base offset around the target transform,
			// and the blend starts from the half-finished previous blend.
			cameraScript.SetCustomPosition(null, target, target, 1);
			scene.Run(0.5f);
			Scene.Near((halfway + baseOffsetView) * 0.5f, camera.position);
			scene.Run(0.6f);
			cameraScript.SetBasePosition(1, 0);
			scene.Run(0.1f);
			Scene.Near(baseOffsetView, camera.position);
			// Only one base position exists, so index 1 is logged as out of range and the camera
			// keeps its view.
			Contains("index is out of range: 1", scene.log.ToString());
			cameraScript.SetBasePosition(0, 0);
			scene.Run(0.02f);
			// Duration 0 switches straight back to following the player.
			Scene.Near(-cameraScript.cameraPositions[0].offset, camera.position);
		}
	}

	[Fact]
	public void FovStepsBackAndDistanceRatioScales()
	{
		using(Scene scene = new Scene())
		{
			CameraScript cameraScript = scene.cameraScript;
			Camera camera = cameraScript.camera;
			cameraScript.SetFov(40);
			// Frames of 0.04 s run two fixed steps each.
			for(int frame = 0; frame < 5; frame++)
			{
				Engine.Frame(0.04f);
			}
			// After 0.2 s the field of view has only reached 54 on its way from 60 to 40; one more
			// second brings it to 40.
			Equal(54, camera.fieldOfView, 3);
			scene.Run(1);
			Equal(40, camera.fieldOfView, 3);
			cameraScript.SetFov(-1);
			scene.Run(1);
			Equal(60, camera.fieldOfView, 3);
			cameraScript.DistanceRatio = 2;
			scene.Run(0.02f);
			// DistanceRatio 2 puts the camera 160 along the normalized offset, twice the distance
			// of 80 that the second base view shares.
			Scene.Near(-cameraScript.cameraPositions[0].normalizedOffset * 160, camera.transform.position);
			// A base view of the same distance keeps the ratio.
			cameraScript.cameraPositions = new BaseCameraPosition[] { cameraScript.cameraPositions[0], new BaseCameraPosition(80, 30) };
			// A base position added by hand needs Init with its index and the player before it can
			// be used.
			cameraScript.cameraPositions[1].Init(1, scene.player.transform);
			cameraScript.SetBasePosition(1, 0);
			scene.Run(0.02f);
			Scene.Near(-cameraScript.cameraPositions[1].normalizedOffset * 160, camera.transform.position);
		}
		using(Scene scene = new Scene(false))
		{
			scene.Run(0.02f);
			// Built with false, the scene leaves the camera script disabled after a frame.
			False(scene.cameraScript.enabled);
		}
	}

	[Fact]
	public void ViewQueriesFollowTheFrustum()
	{
		using(Scene scene = new Scene())
		{
			scene.Run(0.02f);
			CameraScript cameraScript = scene.cameraScript;
			Transform camera = cameraScript.transform;
			// The default field of view of 60 gives a vertical half-angle of 30 degrees. Left and
			// right use 1.5 times its tangent, the 480 by 320 aspect.
			float verticalTan = Mathf.Tan(30 * Mathf.Deg2Rad);
			Vector3 ahead = camera.position + camera.forward * 50;
			Vector3 up = Vector3.Cross(camera.forward, camera.right);
			Vector3[] sides = { camera.right, -camera.right, up, -up };
			True(cameraScript.IsInFrustum(ahead, 0));
			for(int side = 0; side < 4; side++)
			{
				float tan = side < 2 ? verticalTan * 1.5f : verticalTan;
				// A step of 1 along a side direction moves a point 1/across away from the slanted
				// plane. So 1.5 and 2.5 times across put it 1.5 and 2.5 beyond the edge: inside
				// and outside a radius of 2.
				float across = Mathf.Sqrt(1 + tan * tan);
				Vector3 edge = ahead + sides[side] * 50 * tan;
				True(cameraScript.IsInFrustum(edge + sides[side] * 1.5f * across, 2));
				False(cameraScript.IsInFrustum(edge + sides[side] * 2.5f * across, 2));
			}
			// Points 1000 away along each axis land on the edge of the 400 by 300 screen in their
			// direction: +z at y 0 and -z at y 300.
			Scene.Near(new Vector3(400, 150, 0), cameraScript.GetScreenPosition(new Vector3(1000, 0, 0), 400, 300));
			Scene.Near(new Vector3(0, 150, 0), cameraScript.GetScreenPosition(new Vector3(-1000, 0, 0), 400, 300));
			Scene.Near(new Vector3(200, 0, 0), cameraScript.GetScreenPosition(new Vector3(0, 0, 1000), 400, 300));
			Scene.Near(new Vector3(200, 300, 0), cameraScript.GetScreenPosition(new Vector3(0, 0, -1000), 400, 300));
		}
	}

	[Fact]
	public void FadesReachTheirTargetsAndCallBackOnce()
	{
		using(Scene scene = new Scene())
		{
			GUIFade fade = scene.guiManager.fade;
			fade.fadeAtStart = true;
			Renderer plane = scene.cameraScript.fade.plane.renderer;
			scene.Run(0.36f);
			False(fade.Finished);
			// Partway through the starting fade the plane is half transparent. By 0.56 s it has
			// reached 0 and is switched off.
			InRange(plane.sharedMaterial.color.a, 0.3f, 0.7f);
			scene.Run(0.2f);
			True(fade.Finished);
			Equal(0, plane.sharedMaterial.color.a);
			False(plane.enabled);
			int calls = 0;
			fade.NextLevel(delegate { calls++; });
			scene.Run(0.4f);
			True(plane.enabled);
			Equal(1, plane.sharedMaterial.color.a);
			fade.StartLevel(null);
			scene.Run(0.4f);
			Equal(1, calls);
			False(plane.enabled);
		}
	}

	[Fact]
	public void CameraFadeKeepsItsTimingOnTheSameTarget()
	{
		using(Scene scene = new Scene())
		{
			CameraFade fade = scene.cameraScript.fade;
			int calls = 0;
			fade.finishedCallback += delegate { calls++; };
			fade.Start(1, 1, 0);
			scene.Run(0.5f);
			// Restarting towards the same target keeps the running fade: at 0.8 s in total, alpha
			// is 0.8, as if the first call had never been repeated, and the callback fires once.
			fade.Start(1, 1);
			scene.Run(0.3f);
			Equal(0.8f, fade.plane.renderer.sharedMaterial.color.a, 2);
			scene.Run(0.3f);
			Equal(1, calls);
		}
	}
}
