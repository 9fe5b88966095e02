using UnityEngine;

/// <summary>
/// The level being played: its type, its GUI parts and sounds, and the level's time count.
/// </summary>
public class Gameplay : MonoBehaviour
{
	public GameplayType gameplayType;
	public GUIGameplay gui = new GUIGameplay();
	public GUIButtons guiButtons = new GUIButtons();
	public GUIRadar guiRadar = new GUIRadar();
	public GameplaySounds sounds = new GameplaySounds();
	public InGameMenu inGameMenu = new InGameMenu();

	private float countingStart = -1;

	private void Start()
	{
		GUIManager manager = GameManager.GUIManager;
		if(manager == null)
		{
			Debug.Log("Gameplay.Start: no GUIManager in the scene");
			return;
		}
		gui.Init(manager);
		guiButtons.Init(manager);
	}

	private void Update()
	{
		gui.UpdateSticks();
	}

	public void StartCounting()
	{
		countingStart = GameManager.GameTime;
	}

	/// <summary>Game time since StartCounting; 0 before it.</summary>
	public float CountingTime
	{
		get { return countingStart < 0 ? 0 : GameManager.GameTime - countingStart; }
	}
}
