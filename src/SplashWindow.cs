/*
 * Waits three seconds after the scene starts, then loads the scene named Main from a coroutine.
 */
using UnityEngine;
using System.Collections;
public class SplashWindow : MonoBehaviour
{
    void Start()
    {
        StartChangeScene();
    }

    void StartChangeScene()
    {
        StartCoroutine(ChangeScene());
    }

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("Main");
    }
}
