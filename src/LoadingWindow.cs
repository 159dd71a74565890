/*
 * Loops for as long as the object runs: every three seconds it plays the logo sprite animation for
 * half a second, then stops and resets it.
 */
using UnityEngine;
using System.Collections;

public class LoadingWindow : MonoBehaviour
{

    public UISpriteAnimation logoAnim;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(PlayLogoAnim());
    }

    IEnumerator PlayLogoAnim()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            logoAnim.enabled = true;
            yield return new WaitForSeconds(0.5f);
            logoAnim.enabled = false;
            logoAnim.Reset();
        }
    }
}
