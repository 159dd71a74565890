/*
 * Serializable bundle of shop references: item prefab and grid, draggable item camera,
 * not-enough-coin notice with fade, and window rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopClass
{
    public GameObject shopWindow;

    public GameObject itemBlockPrefabs;

    public UIGrid gridItemShop;

    public UIDraggableCamera itemCamera;

    public UILabel lblNotEnoughCoin;

    public TweenAlpha lblNotEnoughCoinTweenAlpha;

    public GameObject itemCollider;

    public TweenRotation shopWindowTweenRotation;

}
