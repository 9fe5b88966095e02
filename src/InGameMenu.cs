/// <summary>The pause menu: a main page and the sub-pages opened from it.</summary>
[System.Serializable]
public class InGameMenu
{
	// The name of the open sub-page, null on the main page.
	public string subPage;

	/// <summary>Closes an open sub-page, back to the main page.</summary>
	public void Back()
	{
		subPage = null;
	}
}
