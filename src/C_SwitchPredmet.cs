using UnityEngine;

/// <summary>
/// No fields or logic, so attaching it changes nothing.
/// </summary>
public class C_SwitchPredmet : MonoBehaviour {
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
		
	}

}
