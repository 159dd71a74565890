/*
 * Unity component that registers itself in a static instance on Awake and offers create and
 * destroy calls that branch on an Effects value.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the EffectManager that wakes last replaces any earlier one.
    /// </summary>
    public static EffectManager instance;
    private GameObject currentParticle;

    void Awake() {
        instance = this;
    }
	void Start () {
	
	}

    internal void CreateEffect(Effects effectType) {
        switch (effectType) {
            case Effects.FOG:
                break;
            default:
                break;
        }
    }

    internal void DestroyEffect(Effects effectType) {
        switch (effectType) {
            case Effects.FOG:
                break;
            default:
                break;
        }
    }
}
