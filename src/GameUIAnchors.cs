/*
 * Holds eight inspector-assigned camera anchors, one for each screen position, and exposes each
 * through a read-only property. One call can point all of them at the same camera.
 */
using System;
using UnityEngine;

[Serializable]
public class GameUIAnchors : MonoBehaviour
{
    [SerializeField]
    tk2dCameraAnchor leftTop;
    [SerializeField]
    tk2dCameraAnchor top;
    [SerializeField]
    tk2dCameraAnchor left;
    [SerializeField]
    tk2dCameraAnchor center;
    [SerializeField]
    tk2dCameraAnchor right;
    [SerializeField]
    tk2dCameraAnchor leftBottom;
    [SerializeField]
    tk2dCameraAnchor bottom;
    [SerializeField]
    tk2dCameraAnchor rightBottom;

    public tk2dCameraAnchor LeftTop { get { return leftTop; } }
    public tk2dCameraAnchor Top { get { return top; } }
    public tk2dCameraAnchor Left { get { return left; } }
    public tk2dCameraAnchor Center { get { return center; } }
    public tk2dCameraAnchor Right { get { return right; } }
    public tk2dCameraAnchor LeftBottom { get { return leftBottom; } }
    public tk2dCameraAnchor Bottom { get { return bottom; } }
    public tk2dCameraAnchor RightBottom { get { return rightBottom; } }

    /// <summary>
    /// Gives every anchor the same camera, so each of the eight fields must be assigned in the
    /// inspector before this is called.
    /// </summary>
    public void SetupCamera(Camera camera)
    {
        leftTop.AnchorCamera = camera;
        top.AnchorCamera = camera;
        left.AnchorCamera = camera;
        center.AnchorCamera = camera;
        right.AnchorCamera = camera;
        leftBottom.AnchorCamera = camera;
        bottom.AnchorCamera = camera;
        rightBottom.AnchorCamera = camera;
    }
}
