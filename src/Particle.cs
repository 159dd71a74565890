/*
 * Destroys its own GameObject lifeTime seconds after Start, using a delayed Invoke.
 */
using UnityEngine;

public class Particle : MonoBehaviour {
	
	public float lifeTime;
	
	// Use this for initialization
	void Start () {
		Invoke("DestroyParticle", lifeTime);
	}
	
	void DestroyParticle(){
		Destroy(gameObject);
	}
}
