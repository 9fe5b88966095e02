/*
 * Drives a black full-screen camera fade for level transitions: NextLevel fades toward 1,
 * StartLevel fades toward 0, and each fires its queued callbacks when the fade reports finished.
 * Init must run first, since it fetches the camera script. With fadeAtStart set, Init schedules a
 * StartLevel after a delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIFade {
  public float duration = 0.3f;

  public bool fadeAtStart = true;
  public float fadeAtStartDelay = 0.2f;

  private CameraScript cameraScript;

  private GUICallback nextLevelFadeFinished;
  private GUICallback startLevelFadeFinished;

  public void Init(GUIManager parent) {
    cameraScript = GameManager.CameraScript;

    if (fadeAtStart) {
      parent.StartCoroutine(FadeAtStartCoroutine());
    }
  }

  private IEnumerator FadeAtStartCoroutine() {
    // Waits on time since the level loaded, so the delay counts from each level load.
    while (Time.timeSinceLevelLoad < fadeAtStartDelay) {
      yield return null;
    }

    StartLevel(null);

    yield return null;
  }

  public void NextLevel(GUICallback callback) {
    nextLevelFadeFinished += callback;

    cameraScript.fade.color = Color.black;
    cameraScript.fade.finishedCallback += NextLevelFadeFinished;
    cameraScript.fade.Start(1, duration);
  }

  private void NextLevelFadeFinished() {
    // Unsubscribes first so this handler runs once per fade; queued callbacks are cleared after
    // running, so each runs once.
    cameraScript.fade.finishedCallback -= NextLevelFadeFinished;

    if (nextLevelFadeFinished != null) {
      nextLevelFadeFinished();
      nextLevelFadeFinished = null;
    }
  }

  public void StartLevel(GUICallback callback) {
    startLevelFadeFinished += callback;

    cameraScript.fade.color = Color.black;
    cameraScript.fade.finishedCallback += StartLevelFadeFinished;
    cameraScript.fade.Start(0, duration, 1);
  }

  private void StartLevelFadeFinished() {
    cameraScript.fade.finishedCallback -= StartLevelFadeFinished;

    if (startLevelFadeFinished != null) {
      startLevelFadeFinished();
      startLevelFadeFinished = null;
    }
  }

  public bool Finished {
    get {
      // True when no start fade was requested, or once the camera fade is no longer active.
      return !fadeAtStart || !cameraScript.fade.IsActive;
    }
  }
}
