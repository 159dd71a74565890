/*
 * Serializable bundle of configuration-window references: sound buttons and sliders, plus the
 * window's animator and scale tween.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigClass
{
    public GameObject configWindow;

    public GameObject btnSoundBGM;

    public GameObject btnSoundSFX;

    public UISlider sliderBGM;

    public UISlider sliderSFX;

    public Animator configWindowAnimator;

    public TweenScale configWindowTweenScale;
}
