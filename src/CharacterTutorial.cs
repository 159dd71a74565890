using System;
using UnityEngine;

/// <summary>
/// Serializable holder for the tutorial's bee, message bubble, arrow and hand.
/// </summary>
[Serializable]
public class CharacterTutorial
{
    public TweenPosition beeTweenPosition;

    public TweenScale messageTweenScale;

    public UILabel messageContent;

    public TweenPosition arrowTweenPosition;

    public TweenPosition handTweenPosition;
}
