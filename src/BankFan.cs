/*
 * Spins the object 5 degrees about its local Y axis once per frame, not per second.
 */
using UnityEngine;

public class BankFan : MonoBehaviour {

	protected FanMode Mode;
	public enum FanMode {
		Normal,
	};
	
	void Update() {
		transform.Rotate( new Vector3( 0f, 5f, 0f ) );
	}
}
