/*
 * A singleton that holds the game camera and the UI camera; ConstructButtons uses the UI camera to
 * map positions into UI space.
 */
using UnityEngine;
using President;

public class DisplayManager : SingletonBehaviour<DisplayManager>
{
    public Camera GameCamera;
    public Camera UICamera;
}
