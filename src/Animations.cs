/*
 * Spawns a shockwave prefab at a transform's position, with all three axes scaled by range.
 */
using UnityEngine;

public class Animations : MonoBehaviour {
	public void CreateShockwave( GameObject prefab, Transform t, float range ) {
		GameObject shockwave = Instantiate( prefab, t.position, Quaternion.identity ) as GameObject;
		shockwave.transform.localScale = new Vector3( range, range, range );
	}
}
