/*
 * Serializable cell record holding integer coordinates, an optional sprite object with a loading
 * flag, and a world position.
 */
using UnityEngine;
using System;

[Serializable]
public class Grid
{
    public int X;
    public int Y;
    public GameObject Sprite;
    public bool IsLoadingSprite;
    public Vector3 Position;

    public Grid() { }
    public Grid(int x, int y)
    {
        X = x;
        Y = y;
    }
}
