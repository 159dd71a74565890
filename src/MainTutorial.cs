using System;
using UnityEngine;

/// <summary>
/// Serializable holder for the tutorial's board, score and score pop-up.
/// </summary>
[Serializable]
public class MainTutorial
{
    public GameObject mainWindow;

    public GameObject gridWindow;

    public UILabel lblScore;

    public UILabel lblDynamicScore;

    public TweenAlpha scoreDynamicTweenAlpha;

    public TweenPosition scoreDynamicTweenPosition;
}
