/*
 * Abstract base for components that handle UserModel events; facade is looked up on this
 * GameObject at every access, and the camera comes from its singleton.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
  public abstract class UserEventHandler : MonoBehaviour
  {
    public abstract void HandleEvent(UserModel.Event evt);

    protected GridFacade facade
    {
      get { return GetComponent<GridFacade>(); }
    }

    protected GridCamera gridCamera
    {
      get { return SingletonBehaviour<GridCamera>.Instance; }
    }

    public virtual bool handleAllUsers { get { return false; } }
  }
}
