/*
 * When an object tagged "Player" enters the trigger, a tutorial sequence plays. The camera moves
 * to frame a target, then optional orbit, spin, pulse and on-screen texture effects run for
 * showDuration. The game then waits for a tap before moving the camera back, calling StartCounting
 * and destroying the trigger object. TutorialCoroutine drives the whole sequence. The three effect
 * coroutines share showStart as their clock, and each restores the value it captured when it ends.
 */
using UnityEngine;
using System.Collections;

public class TriggerTutorial : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance; it holds the enemy currently being featured by
	/// any tutorial.
	/// </summary>
	public static EnemyScript tutorialTarget = null;
	public Transform targetTransform;
	Transform cameraTransform;
	EnemyScript targetEnemy;

	public Vector3 positionOffset = new Vector3(0, 60, -60);
	public Vector3 targetOffset = new Vector3(0, 0, 0);
	public float moveFromToDuration = 1f;
	public float showDuration = 2f;
	
	/// <summary>
	/// Stays -1 until the show phase starts; the effect coroutines measure elapsed time from it.
	/// </summary>
	float showStart = -1;
	
	public bool rotateCamera = false;
	Vector3 cameraPosition;
	Quaternion cameraRotation;
	
	public bool rotateTarget = false;
	Quaternion targetRotation;
	public float rotationSpeed = 2f;
	
	public bool scaleTarget = false;
	Vector3 targetScale;
	public float scaleSpeed = 2f;
	
	public bool showTexture = false;
	public Texture texture;
	public TutorialTexturePosition texturePosition;
	public float textureMargin = 10f;
	Rect textureRect;
	
	/// <summary>
	/// Set early to stop the sequence from starting, and set later by the tap callback to end the
	/// wait loop.
	/// </summary>
	bool finished = false;

	void Activate()
	{
		if (targetTransform == null) {
			Debug.Log("TriggerTutorial on object: " + gameObject.name + " targetTransform is null");
			// Marking finished here means Activate starts no coroutine.
			finished = true;
		}
		
		if (showTexture) {
			if (texture == null) {
				Debug.Log("TriggerTutorial on object: " + gameObject.name + " texture is null");
				showTexture = false;
			}
			else {
				InitTextureRect();
			}
		}
	
		if (!finished){
			StartCoroutine(TutorialCoroutine());
		}
	}
	
	/// <summary>
	/// Centres the texture on one axis and places it textureMargin from the chosen edge, e.g. an
	/// 800-wide screen with a 200-wide texture at Top gives x = 300, y = 10.
	/// </summary>
	void InitTextureRect()
	{
		if (texturePosition == TutorialTexturePosition.Top) {
			textureRect = new Rect((Screen.width - texture.width) * 0.5f,
				textureMargin,
				texture.width, texture.height);
		}
		else if (texturePosition == TutorialTexturePosition.Bottom) {
			textureRect = new Rect((Screen.width - texture.width) * 0.5f,
				Screen.height- texture.height - textureMargin,
				texture.width, texture.height);
		}
		else if (texturePosition == TutorialTexturePosition.Left) {
			textureRect = new Rect(textureMargin,
				(Screen.height - texture.height) * 0.5f,
				texture.width, texture.height);
		}
		else if (texturePosition == TutorialTexturePosition.Right) {
			textureRect = new Rect(Screen.width - texture.width - textureMargin,
				(Screen.height - texture.height) * 0.5f,
				texture.width, texture.height);
		}
		else {
			Debug.Log("TriggerTutorial.InitTextureRect: unknown texturePosition: " + texturePosition);
		}
	}
	
	IEnumerator TutorialCoroutine()
	{
		targetEnemy = GameManager.Enemies.FindEnemyForGameObject(targetTransform.gameObject);
		if (targetEnemy != null) {
			tutorialTarget = targetEnemy;
		}
		GameManager.PauseGame(false);
		
		Vector3 position = targetTransform.position + positionOffset;
		Vector3 target = targetTransform.position + targetOffset;
		GameManager.CameraScript.SetCustomPosition(position, target, moveFromToDuration);
		// Waiting the same duration as the camera move makes the effects start only once the
		// camera has arrived.
		yield return new WaitForSeconds(moveFromToDuration);
		
		if (showTexture) {
			GameManager.GUIManager.drawOnGUI += DrawOnGUI;
		} 
		
		showStart = Time.time;
		if (rotateCamera) {
			StartCoroutine(CameraRotationCoroutine());
		}
		if (rotateTarget) {
			StartCoroutine(TargetRotationCoroutine());
		}
		if (scaleTarget) {
			StartCoroutine(TargetScaleCoroutine());
		}
		
		yield return new WaitForSeconds(showDuration);

		GameManager.Gameplay.gui.ShowTapToContinue(true, TapToContinue);
		// Polls once per frame until TapToContinue sets finished.
		while (!finished) {
			yield return null;
		}
		
		if (showTexture) {
			GameManager.GUIManager.drawOnGUI -= DrawOnGUI;
		}
		
		GameManager.CameraScript.SetBasePosition(-1, moveFromToDuration);
		yield return new WaitForSeconds(moveFromToDuration);
		
		// Clears the shared target only if no other tutorial has replaced it in the meantime.
		if (tutorialTarget == targetEnemy) {
			tutorialTarget = null;
		}
		
		GameManager.Gameplay.StartCounting();
		Destroy(gameObject);
		yield return null;
	}
	
	IEnumerator CameraRotationCoroutine()
	{
		cameraTransform = Camera.main.transform;
		cameraPosition = cameraTransform.position;
		cameraRotation = cameraTransform.rotation;
		
		// The angle grows from 0 to 360 over showDuration, so the camera makes one orbit around
		// the target at positionOffset's height and distance.
		while ((Time.time - showStart) < showDuration) {
			float angle = ((Time.time - showStart) / showDuration) * 360;
			Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * positionOffset;
			cameraTransform.position = targetTransform.position + offset;
			cameraTransform.LookAt(targetTransform.position + targetOffset);
			yield return null;
		}
		
		cameraTransform.position = cameraPosition;
		cameraTransform.rotation = cameraRotation;
		yield return null;
	}
	
	IEnumerator TargetRotationCoroutine()
	{
		targetRotation = targetTransform.rotation;
		
		while ((Time.time - showStart) < showDuration) {
			// rotationSpeed acts as a number of full turns, so 2 gives 720 degrees; the rotation
			// is set absolutely about the up axis until the saved rotation is restored.
			float angle = ((Time.time - showStart) / showDuration) * rotationSpeed * 360;
			targetTransform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
			yield return null;
		}
		
		targetTransform.rotation = targetRotation;
		yield return null;
	}
	
	IEnumerator TargetScaleCoroutine()
	{
		targetScale = targetTransform.localScale;
		
		while ((Time.time - showStart) < showDuration) {
			float s = ((Time.time - showStart) / showDuration) * scaleSpeed * 360;
			// The scale swings between 0.8 and 1.2 times the captured scale.
			s = 1 + (Mathfx.Sin(s) * 0.2f);
			targetTransform.localScale = targetScale * s;
			yield return null;
		}
		
		targetTransform.localScale = targetScale;
		yield return null;
	}
	
	void TapToContinue(MyTouch touch)
	{
		// Unregisters itself so that later taps are no longer routed here.
		GameManager.Gameplay.gui.ShowTapToContinue(false, TapToContinue);
		finished = true;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("Player")){
		  	Activate();
		}
	}
	
	void DrawOnGUI(bool showGameplayGUI)
	{
		GUI.DrawTexture(textureRect, texture);
	}
}
