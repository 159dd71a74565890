/*
 * Serializable bundle of settings-window references, including its slide tween, backdrop and
 * draggable more-games grid.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingClass
{
    public GameObject settingWindow;

    public TweenPosition windowSettingTween;

    public GameObject opacitySetting;

    public GameObject moreGamePrefabs;

    public UIGrid gridMoreGame;

    public UIDraggableCamera moreGameCamera;

    public GameObject moreGameCollider;
}
