/*
 * Serializable pair of references: the loading window and its logo animation.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingClass
{
    public GameObject loadingWindow;

    public UISpriteAnimation logoAnim;
}
