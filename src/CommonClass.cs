/*
 * Serializable bundle of shared UI references assigned in the inspector: main and top windows, top
 * bar with level, coin and experience displays, profile name and avatar, and backgrounds.
 */
using System;
using UnityEngine;

[Serializable]
public class CommonClass
{
    public GameObject commonWindow;

    public GameObject commonTopWindow;

    public GameObject topBar;

    public UILabel lblLevel;

    public UILabel lblCoin;

    public UISlider sliderExp;

    public GameObject iconLevel;

    public GameObject iconCoin;

    public UILabel fbName;

    public UITexture fbAvatar;

    public GameObject backgroundGame;

    public GameObject backgroundResult;
}
