/// <summary>
/// Device generation, read through a static field that starts at Current.
/// </summary>
public enum GraphicsQualityDeviceGeneration { Old, Current, Next }

public class GraphicsQualityManager
{
	public static GraphicsQualityDeviceGeneration DeviceGeneration = GraphicsQualityDeviceGeneration.Current;
}
