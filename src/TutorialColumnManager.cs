using UnityEngine;

/// <summary>
/// Holds the last awakened instance for global access to the tutorial columns.
/// </summary>
public class TutorialColumnManager : MonoBehaviour {

	// Creat for instance
	public static TutorialColumnManager instance;
	public TutorialColumnScript[] tutorialColumns;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}

}
