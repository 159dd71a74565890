using System;
using UnityEngine;

/// <summary>
/// Serializable holder for the tutorial's result screen.
/// </summary>
[Serializable]
public class ResultTutorial
{
    public GameObject resultWindow;

    public UIWidget opacity;
}
