using UnityEngine;

/// <summary>
/// Only declares column state; Start sets none of these fields.
/// </summary>
public class TutorialColumnScript : MonoBehaviour {

	internal int columnIndex;
	public ColorHexagon[] ColorHexagonsList;//Xác định màu hiện tại của vòng
	private int[] itemAvailability;
	private int numberOfRows;
	private int numberOfItemsToAdd;
	private float fallingDuration;
	private Transform[] blockParents;

	// Use this for initialization
	void Start () {

	}
}
