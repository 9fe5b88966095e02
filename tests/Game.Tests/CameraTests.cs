using UnityEngine;
using Xunit;

public class CameraTests
{
	static void Near(Vector3 a, Vector3 b)
	{
		Assert.True((a - b).magnitude < 0.02f, a + " != " + b);
	}

	[Fact]
	public void RigFollowsBlendsToCustomAndBack()
	{
		using(Scene s = new Scene())
		{
			CameraScript c = s.cameraScript;
			Transform t = c.transform, p = s.player.transform;
			Vector3 off = c.cameraPositions[0].offset, q = new Vector3(0, 20, 0), g = new Vector3(0, 0, 30);
			p.position = new Vector3(10, 0, 5);
			s.Run(0.1f);
			Near(p.position - off, t.position);
			Near(off.normalized, t.forward);
			Vector3 b = t.position;
			c.SetCustomPosition(q, g, 1);
			s.Run(0.5f);
			Near((b + q) * 0.5f, t.position);
			s.Run(0.6f);
			Near(q, t.position);
			Near((g - q).normalized, t.forward);
			c.SetBasePosition(-1, 1);
			s.Run(0.5f);
			Near((b + q) * 0.5f, t.position);
			s.Run(0.6f);
			p.position = Vector3.zero;
			s.Run(0.02f);
			Near(-off, t.position);
		}
	}

	[Fact]
	public void CustomViewsBlendFromEachOtherWithoutJumps()
	{
		using(Scene s = new Scene())
		{
			CameraScript c = s.cameraScript;
			Transform t = c.transform, a = new GameObject("A").transform, g = new GameObject("G").transform;
			a.position = new Vector3(0, 30, 0);
			g.position = new Vector3(0, 0, 40);
			s.Run(0.02f);
			c.SetCustomPosition(a, null, g, 0);
			s.Run(0.02f);
			a.position += Vector3.right * 5;
			s.Run(0.02f);
			Near(a.position, t.position);
			Vector3 q = new Vector3(20, 10, 0);
			c.SetCustomPosition(q, g.position, 1);
			s.Run(0.5f);
			Vector3 m = t.position, e = g.position - c.cameraPositions[0].offset;
			Near((a.position + q) * 0.5f, m);
			c.SetCustomPosition(null, g, g, 1);
			s.Run(0.5f);
			Near((m + e) * 0.5f, t.position);
			s.Run(0.6f);
			c.SetBasePosition(1, 0);
			s.Run(0.1f);
			Near(e, t.position);
			Assert.Contains("index is out of range: 1", s.log.ToString());
			c.SetBasePosition(0, 0);
			s.Run(0.02f);
			Near(-c.cameraPositions[0].offset, t.position);
		}
	}

	[Fact]
	public void FovStepsBackAndDistanceRatioScales()
	{
		using(Scene s = new Scene())
		{
			CameraScript c = s.cameraScript;
			Camera cam = c.camera;
			c.SetFov(40);
			// Frames of 0.04 s run two fixed steps each.
			for(int i = 0; i < 5; i++) { Engine.Frame(0.04f); }
			Assert.Equal(54, cam.fieldOfView, 3);
			s.Run(1);
			Assert.Equal(40, cam.fieldOfView, 3);
			c.SetFov(-1);
			s.Run(1);
			Assert.Equal(60, cam.fieldOfView, 3);
			c.DistanceRatio = 2;
			s.Run(0.02f);
			Near(-c.cameraPositions[0].normalizedOffset * 160, c.transform.position);
			// A base view of the same distance keeps the ratio.
			c.cameraPositions = new BaseCameraPosition[] { c.cameraPositions[0], new BaseCameraPosition(80, 30) };
			c.cameraPositions[1].Init(1, s.player.transform);
			c.SetBasePosition(1, 0);
			s.Run(0.02f);
			Near(-c.cameraPositions[1].normalizedOffset * 160, c.transform.position);
		}
		using(Scene s = new Scene(false))
		{
			s.Run(0.02f);
			Assert.False(s.cameraScript.enabled);
		}
	}

	[Fact]
	public void ViewQueriesFollowTheFrustum()
	{
		using(Scene s = new Scene())
		{
			s.Run(0.02f);
			CameraScript c = s.cameraScript;
			Transform t = c.transform;
			float tv = Mathf.Tan(30 * Mathf.Deg2Rad);
			Vector3 o = t.position + t.forward * 50;
			Vector3 up = Vector3.Cross(t.forward, t.right);
			Vector3[] d = { t.right, -t.right, up, -up };
			Assert.True(c.IsInFrustum(o, 0));
			for(int i = 0; i < 4; i++)
			{
				float tan = i < 2 ? tv * 1.5f : tv, k = Mathf.Sqrt(1 + tan * tan);
				Vector3 edge = o + d[i] * 50 * tan;
				Assert.True(c.IsInFrustum(edge + d[i] * 1.5f * k, 2));
				Assert.False(c.IsInFrustum(edge + d[i] * 2.5f * k, 2));
			}
			Near(new Vector3(400, 150, 0), c.GetScreenPosition(new Vector3(1000, 0, 0), 400, 300));
			Near(new Vector3(0, 150, 0), c.GetScreenPosition(new Vector3(-1000, 0, 0), 400, 300));
			Near(new Vector3(200, 0, 0), c.GetScreenPosition(new Vector3(0, 0, 1000), 400, 300));
			Near(new Vector3(200, 300, 0), c.GetScreenPosition(new Vector3(0, 0, -1000), 400, 300));
		}
	}

	[Fact]
	public void FadesReachTheirTargetsAndCallBackOnce()
	{
		using(Scene s = new Scene())
		{
			GUIFade g = s.guiManager.fade;
			g.fadeAtStart = true;
			Renderer r = s.cameraScript.fade.plane.renderer;
			s.Run(0.36f);
			Assert.False(g.Finished);
			Assert.InRange(r.sharedMaterial.color.a, 0.3f, 0.7f);
			s.Run(0.2f);
			Assert.True(g.Finished);
			Assert.Equal(0, r.sharedMaterial.color.a);
			Assert.False(r.enabled);
			int n = 0;
			g.NextLevel(delegate { n++; });
			s.Run(0.4f);
			Assert.True(r.enabled);
			Assert.Equal(1, r.sharedMaterial.color.a);
			g.StartLevel(null);
			s.Run(0.4f);
			Assert.Equal(1, n);
			Assert.False(r.enabled);
		}
	}

	[Fact]
	public void CameraFadeKeepsItsTimingOnTheSameTarget()
	{
		using(Scene s = new Scene())
		{
			CameraFade f = s.cameraScript.fade;
			int n = 0;
			f.finishedCallback += delegate { n++; };
			f.Start(1, 1, 0);
			s.Run(0.5f);
			f.Start(1, 1);
			s.Run(0.3f);
			Assert.Equal(0.8f, f.plane.renderer.sharedMaterial.color.a, 2);
			s.Run(0.3f);
			Assert.Equal(1, n);
		}
	}
}
