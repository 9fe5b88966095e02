/*
 * Moves the camera around the player in LateUpdate through a state machine. In Base the camera
 * sits at a BaseCameraPosition. SetCustomPosition and SetBasePosition start timed linear blends
 * to, between and back from CustomCameraPosition poses, with customCameraProgress counting seconds
 * since the move began. Field of view eases toward a target in FixedUpdate, using per-step speeds
 * that Awake scales by the fixed timestep. The four side frustum planes are rebuilt after each
 * LateUpdate, so IsInFrustum and GetScreenPosition use this frame's pose.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
	
	[HideInInspector]
	public Transform myTransform;
	public BaseCameraPosition[] cameraPositions = new BaseCameraPosition[1] { new BaseCameraPosition(80, 45)};
	private Transform targetTransform;
	private Camera myCamera;
	private BaseCameraPosition baseCameraPosition;
	private float distanceRatio = 1.0f;
	private float targetDistance;
	private float currentDistance;
	private float distanceDamping = 60.0f;
	public float speed = 80.0f;
	[HideInInspector]
	public float angleY;
	[HideInInspector]
	public Quaternion rotationY = Quaternion.identity;
	private Vector3 currentPos;
	private Vector3 currentTarget;
	
	public CameraShake shake = new CameraShake();
	public CameraFlash flash = new CameraFlash();
	public CameraFade fade = new CameraFade();
	public CameraZoom zoom = new CameraZoom();
	private float baseFov;
	private float targetFov;
	
	private Vector3 leftPlane;
	private Vector3 rightPlane;
	private Vector3 topPlane;
	private Vector3 bottomPlane;
	private Vector3 forward;
	private Vector3[] planes = new Vector3[4];
	
	
	
	private void UpdateFrustumPlanes()
	{
		Matrix4x4 cameraMatrix = myCamera.projectionMatrix * myCamera.worldToCameraMatrix;
		// Rows 0 and 1 of the view-projection matrix are combined with row 3 to give the four side
		// planes. Keeping only xyz and normalizing drops each plane's offset, so every normal
		// describes a plane through the camera position, facing into the view.
		planes[0] = leftPlane = ((Vector3)(cameraMatrix.GetRow(3) - cameraMatrix.GetRow(0))).normalized;
		planes[1] = rightPlane = ((Vector3)(cameraMatrix.GetRow(3) + cameraMatrix.GetRow(0))).normalized;
		planes[2] = topPlane = ((Vector3)(cameraMatrix.GetRow(3) - cameraMatrix.GetRow(1))).normalized;
		planes[3] = bottomPlane = ((Vector3)(cameraMatrix.GetRow(3) + cameraMatrix.GetRow(1))).normalized;
		forward = myCamera.transform.forward;
	}
	
	public bool IsInFrustum(Vector3 pos, float radius)
	{
		
		// The position is made camera-relative because the planes carry no offset. A sphere is
		// rejected only when its centre lies more than radius outside one side plane, and no near
		// or far test is made.
		pos -= myTransform.position;
		
		if (Vector3.Dot(pos, leftPlane) < -radius) return false;
		if (Vector3.Dot(pos, rightPlane) < -radius) return false;
		if (Vector3.Dot(pos, topPlane) < -radius) return false;
		if (Vector3.Dot(pos, bottomPlane) < -radius) return false;
		
		return true;
		
	}
	
	/// <summary>
	/// Projects a world point onto the screen border. A ray from the current look target toward pos
	/// is cut by the nearest side plane in front of it, and the hit is mapped to that screen edge.
	/// When nothing is hit, it returns the zero vector.
	/// </summary>
	public Vector3 GetScreenPosition(Vector3 pos, float width, float height)
	{
		Vector3 target = currentTarget;
		Vector3 position = myTransform.position;
		Vector3 screenPos = Vector3.zero;
		Vector3 dif = (pos - target).normalized;
		
		float intersectRatio = float.MaxValue;
		int intersectIndex = -1;
		
		float top, bottom, left, right;
		top = bottom = left = right = 0;
		
		for (int i = 0; i < planes.Length; i++)
		{
			float val = Vector3.Dot(dif, planes[i]);
			if (Mathf.Abs(val) < float.Epsilon) continue;
			// This is the ray parameter where the ray from target meets plane i, which passes
			// through the camera. Hits behind the target, or farther than the best hit so far, are
			// skipped, so the nearest one wins.
			val = Vector3.Dot(position - target, planes[i]) / val;
			if (val < 0 || val > intersectRatio) continue;
			
			intersectIndex = i;
			intersectRatio = val;
			pos = target + dif * val;
		}
		
		pos -= position;
		if (intersectIndex == 0)
		{
			top = Vector3.Dot(pos, topPlane);
			bottom = Vector3.Dot(pos, bottomPlane);
			screenPos.x = width;
			// The coordinate along the edge is the share of distance to the top plane. For
			// example, top 1 and bottom 3 give y = 0.25 * height.
			screenPos.y = (top / (top + bottom)) * height;
		}
		
		else if (intersectIndex == 1)
		{
			top = Vector3.Dot(pos, topPlane);
			bottom = Vector3.Dot(pos, bottomPlane);
			screenPos.x = 0;
			screenPos.y = (top / (top + bottom)) * height;
		}
		
		else if (intersectIndex == 2)
		{
			right = Vector3.Dot(pos, rightPlane);
			left = Vector3.Dot(pos, leftPlane);
			screenPos.x = (right / (right + left)) * width;
			screenPos.y = 0;
		}
		
		else if (intersectIndex == 3)
		{
			right = Vector3.Dot(pos, rightPlane);
			left = Vector3.Dot(pos, leftPlane);
			screenPos.x = (right / (right + left)) * width;
			screenPos.y = height;
		}
		
		return screenPos;
	}
	
	private void Awake()
	{
		myTransform = transform;
		targetTransform = GameManager.Player != null ? GameManager.Player.transform : null;
		shake.Init(this);
		flash.Init(this);
		fade.Init(this);
		zoom.Init(this);
		myCamera = camera;
		targetFov = baseFov = myCamera.fieldOfView;
		InitBasePos();
		UpdateFrustumPlanes();
		
		// These speeds become amounts per fixed step. With fovChangeSpeed 30 and a 0.02 s
		// timestep, each FixedUpdate passes 0.6 to Mathfx.GoTo.
		float deltaTime = Time.fixedDeltaTime;
		distanceDamping *= deltaTime;
		speed *= deltaTime;
		fovChangeSpeed *= deltaTime;
	}
	
	private void InitBasePos()
	{
		if (targetTransform == null) return;
		
		int i = 0;
		foreach (BaseCameraPosition cameraPos in cameraPositions)
			cameraPos.Init(i++, targetTransform);
		
		// The first entry is the starting position, so cameraPositions needs at least one element.
		// Each entry has already been given its index and the player transform.
		baseCameraPosition = cameraPositions[0];
		myTransform.position = targetTransform.position - baseCameraPosition.offset;
		myTransform.LookAt(targetTransform);
		currentDistance = targetDistance = baseCameraPosition.distance * distanceRatio;
	}
	
	private void SetPosTarget(Vector3 pos, Vector3 target)
	{
		myTransform.position = pos;
		currentPos = myTransform.position;
		currentTarget = target;
		myTransform.LookAt(target);
		// The yaw comes from the horizontal look direction only, so angleY and rotationY ignore
		// camera pitch.
		Vector3 faceVector = new Vector3(currentTarget.x - currentPos.x, 0, currentTarget.z - currentPos.z).normalized;
		angleY = Mathfx.GetAngleY(faceVector);
		rotationY = Mathfx.GetRotationY(angleY);
	}
	
	private void SetPosTarget(Transform pos, Transform target)
	{
		SetPosTarget(pos.position, target.position);
	}
	
	public void SetBasePosition(int index, float duration)
	{
		// Index -1 is accepted; it keeps the current base position while still blending back to
		// it.
		if (index < -1 || index >= cameraPositions.Length)
		{
			Debug.Log("CameraScript.SetBasePosition: index is out of range: " + index);
			return;
		}
		
		// The camera is already at, or returning to, this base position, so there is nothing to
		// restart.
		if (state == CameraPositionState.Base || state == CameraPositionState.MovingFromCustom)
			if (baseCameraPosition.index == index) return;
		
		// The camera's current pose is frozen as the starting point, so a return that interrupts
		// another move starts from where the camera is.
		customCameraPosition = new CustomCameraPosition(currentPos, currentTarget, duration);
		if (index != -1)
			baseCameraPosition = cameraPositions[index];
		
		targetDistance = baseCameraPosition.distance * distanceRatio;
		baseCameraPosition.offset = baseCameraPosition.normalizedOffset * targetDistance;
		state = CameraPositionState.MovingFromCustom;
		customCameraProgress = 0.0f;
		
	}
	
	private CameraPositionState state;
	private CustomCameraPosition customCameraPosition;
	private CustomCameraPosition lastCustomCameraPosition;
	private float customCameraProgress;
	
	public void SetCustomPosition(Transform positionTransform, Transform offsetBaseTransform, Transform targetTransform, float duration)
	{
		// From Base, the blend starts at the live base position. From Custom, it starts at the
		// previous custom pose. During any move, the current pose is frozen with zero duration as
		// the start.
		if (state == CameraPositionState.Base) state = CameraPositionState.MovingToCustom;
		else if (state == CameraPositionState.Custom)
		{
			lastCustomCameraPosition = customCameraPosition;
			state = CameraPositionState.MovingBetweenCustoms;
		}
		
		else
		{
			lastCustomCameraPosition = new CustomCameraPosition(currentPos, currentTarget, 0);
			state = CameraPositionState.MovingBetweenCustoms;
		}
		
		// Without a position transform, the camera is placed by the base position's offset
		// relative to offsetBaseTransform.
		if (positionTransform == null)
			customCameraPosition = new CustomCameraPosition(offsetBaseTransform, baseCameraPosition.offset, targetTransform, duration);
		
		else customCameraPosition = new CustomCameraPosition(positionTransform, targetTransform, duration);
		
		customCameraProgress = 0.0f;
	}
	
	public void SetCustomPosition(Vector3 position, Vector3 target, float duration)
	{
		if (state == CameraPositionState.Base) state = CameraPositionState.MovingToCustom;
		else if (state == CameraPositionState.Custom)
		{
			lastCustomCameraPosition = customCameraPosition;
			state = CameraPositionState.MovingBetweenCustoms;
		}
		
		else
		{
			lastCustomCameraPosition = new CustomCameraPosition(currentPos, currentTarget, 0);
			state = CameraPositionState.MovingBetweenCustoms;
		}
		
		customCameraPosition = new CustomCameraPosition(position, target, duration);
		customCameraProgress = 0.0f;
	}
	
	public void SetFov(float fov)
	{
		// A value of -1 restores the field of view read in Awake.
		if (fov == -1.0f) targetFov = baseFov;
		else targetFov = fov;
	}
	
	public float fovChangeSpeed = 30.0f;
	void UpdateFov()
	{
		float checkFov = myCamera.fieldOfView;
		if (checkFov != targetFov)
		{
			Mathfx.GoTo(ref checkFov, targetFov, fovChangeSpeed);
			myCamera.fieldOfView = checkFov;
			// The GUI is recalculated only on frames where the field of view actually changed.
			GameManager.GUIManager.RecalculateAndUpdateSprites();
		}
	}
	
	private void FixedUpdate()
	{
		UpdateFov();
	}
	
	private void LateUpdate()
	{
		if (targetTransform == null) { enabled = false; return; }
		
		// Distance changes from DistanceRatio or SetBasePosition take effect in one step, by
		// rescaling the base offset.
		if (currentDistance != targetDistance)
		{
			currentDistance = targetDistance;
			baseCameraPosition.offset = baseCameraPosition.normalizedOffset * currentDistance;
		}
		
		if (state == CameraPositionState.Base)
		{
			currentPos = baseCameraPosition.Position;
			currentTarget = baseCameraPosition.Target;
			myTransform.position = baseCameraPosition.Position;
			angleY = baseCameraPosition.yaw;
			rotationY = Mathfx.GetRotationY(angleY);
		}
		
		else if (state == CameraPositionState.MovingToCustom)
		{
			customCameraProgress += Time.deltaTime;
			Vector3 pos = customCameraPosition.Position;
			Vector3 target = customCameraPosition.Target;
			
			// A zero or negative MoveDuration finishes on the first frame, before the ratio
			// division is reached.
			if (customCameraProgress >= customCameraPosition.MoveDuration)
			{
				state = CameraPositionState.Custom;
			}
			
			else
			{
				float ratio = customCameraProgress / customCameraPosition.MoveDuration;
				pos = Vector3.Lerp(baseCameraPosition.Position, pos, ratio);
				target = Vector3.Lerp(baseCameraPosition.Target, target, ratio);
			}
			
			SetPosTarget(pos, target);
		}
		
		else if (state == CameraPositionState.Custom)
		{
			SetPosTarget(customCameraPosition.Position, customCameraPosition.Target);
		}
		
		else if (state == CameraPositionState.MovingFromCustom)
		{
			customCameraProgress += Time.deltaTime;
			Vector3 pos = customCameraPosition.Position;
			Vector3 target = customCameraPosition.Target;
			
			if (customCameraProgress >= customCameraPosition.MoveDuration)
			{
				state = CameraPositionState.Base;
				pos = baseCameraPosition.Position;
				target = baseCameraPosition.Target;
				customCameraPosition = null;
			}
			
			else
			{
				float ratio = customCameraProgress / customCameraPosition.MoveDuration;
				// Lerp runs with 1 - ratio, so the blend starts at the frozen custom pose and ends
				// on the base position. With MoveDuration 2 and progress 0.5, pos is 75% custom
				// and 25% base.
				pos = Vector3.Lerp(baseCameraPosition.Position, pos, 1 - ratio);
				target = Vector3.Lerp(baseCameraPosition.Target, target, 1 - ratio);
			}
			
			SetPosTarget(pos, target);
		}
		
		else if (state == CameraPositionState.MovingBetweenCustoms)
		{
			customCameraProgress += Time.deltaTime;
			Vector3 pos = customCameraPosition.Position;
			Vector3 target = customCameraPosition.Target;
			
			if (customCameraProgress >= customCameraPosition.MoveDuration)
			{
				state = CameraPositionState.Custom;
				lastCustomCameraPosition = null;
			}
			
			else
			{
				float ratio = customCameraProgress / customCameraPosition.MoveDuration;
				pos = Vector3.Lerp(lastCustomCameraPosition.Position, customCameraPosition.Position, ratio);
				target = Vector3.Lerp(lastCustomCameraPosition.Target, customCameraPosition.Target, ratio);
			}
			
			SetPosTarget(pos, target);
		}
		// The planes are rebuilt after positioning, so later IsInFrustum and GetScreenPosition
		// calls match this frame.
		UpdateFrustumPlanes();
	}
	
	public Vector3 Position
	{
		set { myTransform.position = value; }
		get { return myTransform.position; }
	}
	
	public Vector3 LeftPlane
	{
		get { return leftPlane; }
	}
	
	public Vector3 RightPlane
	{
		get { return rightPlane; }
	}
	
	public Vector3 TopPlane
	{
		get { return topPlane; }
	}
	
	public Vector3 BottomPlane
	{
		get { return bottomPlane; }
	}
	
	public float DistanceRatio
	{
		get { return distanceRatio; }
		set
		{
			if (distanceRatio != value)
			{
				distanceRatio = value;
				// Only the target distance changes here; LateUpdate applies the new offset on its
				// next run.
				targetDistance = baseCameraPosition.distance * distanceRatio;
			}
		}
	}
	
}
