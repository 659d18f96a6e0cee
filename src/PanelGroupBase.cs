using UnityEngine;

public abstract class PanelGroupBase : MonoBehaviour
{
  
    /// <summary>
    /// Flag to check if panel group is visible.
    /// </summary>
    public bool Visible
    {
        // Reports whether the group is active in the scene, including its parents' state.
        get { return gameObject.activeInHierarchy; }
    }
}
