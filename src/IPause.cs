/// <summary>
/// GameManager.PauseGame calls Pause on each script of this kind that SearchUtils finds.
/// </summary>
public interface IPause
{
	void Pause(bool pause);

	bool IsPaused { get; }
}
