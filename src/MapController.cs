/*
 * Declares a singleton class with no members of its own.
 */
using UnityEngine;

public class MapController : Singleton<MapController>
{
}
