/*
 * Serializable bundle of result-screen references: score, bonus, coin and experience labels, the
 * icon tweens, the new-high-score marker, window rotation tween and close button.
 */
using System;
using UnityEngine;

[Serializable]
public class ResultClass
{
    public GameObject resultWindow;

    public UILabel lblTotalScore;

    public UILabel lblBestScore;

    public UILabel lblMyScore;

    public UILabel lblBonus;

    public UILabel lblBonusScore;

    public UILabel lblEarnCoin;

    public UILabel lblEarnExp;

    public TweenPosition[] iconExpTween;
    public TweenPosition[] iconCoinTween;

    public GameObject earnExpObj;

    public GameObject earnCoinObj;

    public GameObject newHighScoreObj;

    public TweenRotation resultWindowTweenRotation;

    public UIButton closeButton;
}
