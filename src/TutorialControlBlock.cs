using UnityEngine;

/// <summary>
/// Holds no behaviour; its Start and Update are empty.
/// </summary>
public class TutorialControlBlock : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
