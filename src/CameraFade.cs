/*
 * Animates the alpha of a plane's shared material from a base value to a target value over a
 * duration. It is one of the CameraEffect objects that a CameraScript sets up through Init, and
 * Init must run first because it caches the material.
 */
using UnityEngine;

[System.Serializable]
public class CameraFade : CameraEffect
{
	public GameObject plane;
	public Color color = Color.black;
	
	private Material myMaterial;
	
	private float baseAlpha;
	private float targetAlpha;
	
	private bool enabled;
	
	public override void Init(CameraScript parent)
	{
		this.parent = parent;
		if (plane != null) myMaterial = plane.renderer.sharedMaterial;
	}
	
	public override void Start(params float[] f)
	{
		
		// A repeat request for the same target, while a positive duration is stored, keeps the
		// running fade's start time and base alpha. Either way, the coroutine is started again.
		if (!(duration > 0 && targetAlpha == f[0] && f[1] > 0))
		{
			timeStart = TimeNow;
			
			if (f.Length == 3) baseAlpha = f[2];
			else baseAlpha = myMaterial.color.a;
			
			color.a = baseAlpha;
			targetAlpha = f[0];
			duration = f[1];
		}
		
		StartCoroutine();
	}
	
	public void Start(float targetAlpha, float duration, float baseAlpha)
	{ Start(new float[] { targetAlpha, duration, baseAlpha }); }
	
	public void Start(float targetAlpha, float duration)
	{ Start(new float[] { targetAlpha, duration }); }
	
	public override void Start() { }
	
	public void FadeIn(float duration) { Start(0, duration, 1); }
	
	public void FadeOut(float duration) { Start(1, duration, 0); }
	
	public void SetAlpha(float alpha)
	{
		color.a = alpha;
		myMaterial.color = color;
	}
	
	private void UpdateAlpha(float alpha)
	{
		SetAlpha(alpha);
		// The renderer is hidden only at exactly zero alpha. The flag keeps it from being toggled
		// on every frame.
		if (alpha == 0)
		{
			if (enabled)
			{
				plane.renderer.enabled = false;
				enabled = false;
			}
		}
		
		else if (!enabled)
		{
			plane.renderer.enabled = true;
			enabled = true;
		}
	}
	
	protected override void Process(float time)
	{
		time /= duration;
		UpdateAlpha(baseAlpha * (1 - time) + targetAlpha * time);
	}
	protected override void FinalEffect()
	{
		UpdateAlpha(targetAlpha);
	}
}
