using System;
using UnityEngine;

/// <summary>
/// Serializable holder for the tutorial's rank screen and its Ready button.
/// </summary>
[Serializable]
public class RankTutorial
{
    public GameObject rankWindow;

    public TweenRotation rankWindowTweenRotation;

    public UIWidget opacity;

    public UIButton btnReady;

    public UIWidget bgReady;

    public UILabel lblReady;
}
