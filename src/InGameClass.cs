/*
 * Serializable bundle of in-game UI references assigned in the inspector: the pause, main and grid
 * windows, timer and score displays with their tweens, the countdown animation, item slots and
 * prefab, the color bomb bar, and tween targets for hammer, magnet and spray effects.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameClass
{
    public GameObject pauseWindow;

    public GameObject mainWindow;

    public GameObject gridWindow;

    public GameObject gridRoot;

    public UISlider timeBar;

    public UILabel timeLabel;

    public TweenRotation iconTimeTweenRotation;

    public TweenColor timeLabelTweenColor;

    public UILabel scoreLabel;

    public UILabel countdownLabel;

    public TweenScale countdownTweenScale;

    public TweenAlpha countdownTweenAlpha;

    public UILabel scoreDynamic;

    public TweenAlpha scoreDynamicTweenAlpha;

    public TweenPosition scoreDynamicTweenPosition;

    public GameObject itemPrefabs;

    public GameObject[] itemRootInGame;

    public UISlider colorBombBar;

    public TweenPosition hammerTweenPosition;

    public TweenRotation hammerTweenRotation;

    public TweenPosition magnetTweenPosition;

    public TweenPosition sprayTweenPosition;

    public TweenScale sprayTweenScale;

    public UISpriteAnimation sprayEffect;

}
