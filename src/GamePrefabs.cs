/*
 * A singleton that holds the star and explosion particle prefab arrays, published in Awake.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour 
{
	public static GamePrefabs instance;
	
	public GameObject[] starParticles;
	public GameObject[] explosionParticles;


	void Awake()
	{
		instance = this;
	}
}
