public class InputModeController
{
	/// <summary>Input of a key listener; no listener is implemented here.</summary>
	public enum Input { }
}
