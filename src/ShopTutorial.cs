using System;
using UnityEngine;

/// <summary>
/// Serializable holder for the tutorial's shop screen and its Play button.
/// </summary>
[Serializable]
public class ShopTutorial
{
    public GameObject shopWindow;

    public TweenRotation shopWindowTweenRotation;

    public UIWidget opacity;

    public UIButton btnPlay;

    public UIWidget bgPlay;

    public UILabel lblPlay;
}
