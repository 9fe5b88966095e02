using UnityEngine;

/// <summary>What an AnalogStick drives; positions are relative to the stick's center.</summary>
public interface IAnalogStickController
{
	void OnStickBegin(AnalogStickType type, Vector2 position);

	void SetStickInput(AnalogStickType type, Vector2 position, Vector2 delta);

	void OnStickEnd(AnalogStickType type);
}
