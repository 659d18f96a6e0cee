/*
 * Loads the "main" scene on wake when no Main singleton exists.
 */
using UnityEngine;

namespace President.App
{
  public class MainAcquire : MonoBehaviour
  {
    private void Awake()
    {
      if(SingletonBehaviour<Main>.Instance == null)
      {
        Application.LoadLevel("main");
      }
    }
  }
}
