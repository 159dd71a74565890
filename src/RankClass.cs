/*
 * Serializable bundle of ranking UI references: friend and world tabs with their grids and entry
 * lists, login button, entry object, draggable view camera, rotation tween and loading icon. Both
 * lists start empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RankClass
{
    public GameObject rankWindow;

    public UIButton btnFriend;

    public UIButton btnWorld;

    public GameObject btnLogin;

    public UIGrid gridFriend;

    public UIGrid gridWorld;

    public GameObject playerInRank;

    public UIDragCamera dragCollider;

    // List object in rank.
    public List<PlayerInRank> listFriend = new List<PlayerInRank>();

    public List<PlayerInRank> listWorld = new List<PlayerInRank>();

    public UIDraggableCamera viewCamera;

    public TweenRotation rankWindowTweenRotation;

    public GameObject loadingIcon;
}
