using UnityEngine;

public class AddForce : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so holding the axis keeps stacking impulse.
		rigidbody.AddForce(Vector3.up*Input.GetAxis("Vertical")*10, ForceMode.Impulse);
	}
}
