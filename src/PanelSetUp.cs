/*
 * Settings panel that exposes its five toggle buttons through read-only properties and handles the
 * Facebook button. A press goes to the button's bound FButtonViewModel, which logs in or out. If
 * the user was logged in, a coroutine polls FacebookController every frame until it reports logged
 * out, then marks the view model dirty so the button redraws.
 */
using System.Collections;
using President;
using President.Binders;
using President.ViewModels;
using UnityEngine;

[President.Views.IgnoreWhenNotReady]
[President.Views.UnselectGrid]
public class PanelSetUp : BasicPanel {
  [SerializeField] ButtonToggle m_bgm;
  public ButtonToggle bgm {
    get { return m_bgm; }
  }
  [SerializeField] ButtonToggle m_se;
  public ButtonToggle se {
    get { return m_se; }
  }
  [SerializeField] ButtonToggle m_push;
  public ButtonToggle push {
    get { return m_push; }
  }
  [SerializeField] ButtonToggle m_stopper;
  public ButtonToggle stopper {
    get { return m_stopper; }
  }
  [SerializeField] ButtonToggle m_security;
  public ButtonToggle security {
    get { return m_security; }
  }

  [SerializeField] public GameObject FacebookButton;

  protected void OnFbPressed() {
    if (FacebookButton != null) {
      bool wasLoggedIn = FacebookController.Instance.isLoggedIn;
      // Expects the button to carry a BindingContext whose viewModel is an FButtonViewModel. The
      // login state is read before the press so that a logout can be detected.
      var viewModel = FacebookButton.GetComponent<BindingContext>().viewModel as FButtonViewModel;
      viewModel.OnPressFb();
      if (wasLoggedIn == true) {
        StartCoroutine(WaitForLogout());
      }
    }
  }

  IEnumerator WaitForLogout() {
    while (FacebookController.Instance.isLoggedIn) {
      yield return null;
    }
    var viewModel = FacebookButton.GetComponent<BindingContext>().viewModel as FButtonViewModel;
    viewModel.SetDirty();
  }
}

namespace President.ViewModels
{
  /// <summary>
  /// The set-up panel's Facebook button: shows whether Facebook is signed in, and a press signs
  /// in or out.
  /// </summary>
  public class FButtonViewModel : BasicViewModel
  {
    private PanelSetUp m_panel;

    public FButtonViewModel(PanelSetUp panel)
    {
      m_panel = panel;
    }

    public bool isLoggedIn
    {
      get { return FacebookController.Instance.isLoggedIn; }
    }

    /// <summary>
    /// Chooses login or logout from the controller's current state, then marks the view model dirty
    /// right away.
    /// </summary>
    public void OnPressFb()
    {
      if (FacebookController.Instance.isLoggedIn)
      {
        FacebookController.Instance.Logout();
      }
      else
      {
        FacebookController.Instance.Login();
      }
      SetDirty();
    }
  }
}
