/*
 * Declares a panel type that adds nothing to its Panel base.
 */
using UnityEngine;




public class PanelTutorialHouse : Panel
{
}
