/*
 * Drives the title screen and the opening movie. Process loads the title background, the opening
 * prefab and the opening BGM in parallel, then shows TitlePanel once the background has arrived.
 * The load callbacks fill the asset fields, and the coroutines poll those fields for non-null as
 * their signal to continue. OnStart fades out and runs Opening, which renders the opening into the
 * screen-effect capture texture under a TV-noise shader, with subtitles attached. When the movie
 * object is gone or a skip is requested, it fades out and enters SelectCompanyState. LeaveImpl
 * tears down whatever of this exists at the time.
 */
using UnityEngine;
using System.Collections;
using President.ViewModels;

namespace President.App.MainStates {
  public class TitleState : Base {

    private AssetHolder assetOpeningBGM = null;
    private AssetHolder assetOpening = null;
    private AssetHolder assetTitle = null;

    private GameObject opening = null;
    private GameObject titleBG = null;
    private TitlePanel panel = null;
    /// <summary>
    /// Makes OnStart run once. Nothing in this class clears it, so later presses are ignored for
    /// the life of the state.
    /// </summary>
    private bool isStartPressed = false;
    /// <summary>
    /// Set by the panel's skip callback and read each frame by the loop at the end of Opening.
    /// </summary>
    private bool isSkipMovie = false;
    private DispSubtitle dispSubtitle = null;

    protected override void EnterImpl() {
      StartCoroutine(Process());
    }

    /// <summary>
    /// Every step is null-checked, so leaving works whether the state is on the title screen,
    /// mid-opening or still loading. It re-enables the ScreenEffect that Process switched off and
    /// stops both BGMs that this state may have started.
    /// </summary>
    protected override void LeaveImpl() {
      if (panel != null) {
        panel.Hide();
        panel = null;
      }
      if (SingletonBehaviour<Grid.GridCamera>.Instance != null) {
        SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(true);
      }
      if (Singleton<SoundManager>.Instance != null) {
        Singleton<SoundManager>.Instance.StopBGM("OpeningBGM", 1.0f);
        Singleton<SoundManager>.Instance.StopBGM("02_cty_bgm_Title", 1.0f);
      }

      if (opening != null) {
        Destroy(opening);
        opening = null;
      }
      if (titleBG != null) {
        Destroy(titleBG);
        titleBG = null;
      }
      if (assetOpening != null) {
        assetOpening.RequestRelease("default");
        assetOpening = null;
      }
      if (assetTitle != null) {
        assetTitle.RequestRelease("default");
        assetTitle = null;
      }
      
      base.LeaveImpl();
    }

    /// <summary>
    /// Waits for the GridCamera singleton first, because the next step disables its ScreenEffect.
    /// Only the TitleBG load operation feeds the fade's progress display. The Opening prefab and
    /// BGM keep loading in the background and are awaited later in Opening.
    /// </summary>
    IEnumerator Process() {
      while (SingletonBehaviour<Grid.GridCamera>.Instance == null) {
        yield return null;
      }
      SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(false);
      Singleton<SoundManager>.Instance.PrepareBGM("OpeningBGM", (asset) => assetOpeningBGM = asset);
      var loadOperation = SingletonBehaviour<AssetLoader>.Instance.LoadAsset(
        AssetLocation.PrefabBundle("Title", "TitleBG"), (a) => assetTitle = a);
      SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.PrefabBundle("Title", "Opening"), (a) => assetOpening = a);
      SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
      SingletonBehaviour<Fade>.Instance.SetProgress(loadOperation);

      while (assetTitle == null) {
        yield return new WaitForEndOfFrame();
      }
      yield return new WaitForEndOfFrame();

      SingletonBehaviour<Fade>.Instance.InImmediate();
      // The background is parented to the UI main camera with an identity local transform, so it
      // sits exactly at that camera and follows it.
      titleBG = (GameObject)Instantiate(assetTitle.asset);
      titleBG.transform.parent = SingletonBehaviour<Views.UICamera>.Instance.mainCamera.transform;
      titleBG.transform.localPosition = Vector3.zero;
      titleBG.transform.localRotation = Quaternion.identity;
      titleBG.transform.localScale = Vector3.one;

      var titleViewModel = new TitleViewModel();
      titleViewModel.OnStart += OnStart;
      titleViewModel.OnAdvanced += OnAdvancedLogin;
      titleViewModel.OnCache += OnDeleteCache;
      panel = panels.Show<TitlePanel>("TitlePanel", titleViewModel);
      
      panel.onSkipMovie = OnSkipMovie;

      m_basePanel = panel;

      Singleton<SoundManager>.Current.PlayBGM("02_cty_bgm_Title", 1.0f);

      NetworkNative.checkReferrerSendToAppBrowser();
    }

    /// <summary>
    /// The title background is destroyed only inside the fade-out callback, so it stays on screen
    /// until the fade has covered it.
    /// </summary>
    void OnStart() {
      if (isStartPressed) {
        return;
      }
      isStartPressed = true;

      Singleton<SoundManager>.Instance.StopBGM("02_cty_bgm_Title", 1.0f);
      Singleton<SoundManager>.Instance.PlaySE("pa_pe_002");
      UnityUtils.InvokeAfterCoroutine(this, SingletonBehaviour<Fade>.Instance.Out(), delegate() {
        if (titleBG != null) {
          Destroy(titleBG);
          titleBG = null;
        }
        StartCoroutine(Opening());
      });
    }

    /// <summary>
    /// Also waits for the BGM, since PlayLoadedBGM below needs it prepared.
    /// </summary>
    IEnumerator Opening() {
      while (assetOpening == null || assetOpeningBGM == null) {
        yield return new WaitForEndOfFrame();
      }

      opening = (GameObject)Instantiate(assetOpening.asset);
      opening.transform.parent = SingletonBehaviour<Views.UICamera>.Instance.mainCamera.transform;
      opening.transform.localPosition = Vector3.zero;
      opening.transform.localRotation = Quaternion.identity;
      opening.transform.localScale = Vector3.one;

      // The subtitle prefab becomes a sibling of the AnimationEventListener and is set as that
      // listener's SendTarget. Its camera is the first orthographic camera under their shared
      // parent. If no listener exists, the subtitle keeps its own transform and parentCamera stays
      // unset.
      var subtitleHandle = (GameObject)Instantiate(Resources.Load("Title/DispSubtitle"));

      dispSubtitle = subtitleHandle.GetComponent<DispSubtitle>();
      AnimationEventListener animationListener = opening.GetComponentInChildren<AnimationEventListener>();
      if(animationListener != null) {
        animationListener.SendTarget = dispSubtitle.gameObject;

        dispSubtitle.transform.parent = animationListener.transform.parent.transform;
        dispSubtitle.transform.localPosition = Vector3.zero;
        dispSubtitle.transform.localRotation = Quaternion.identity;
        dispSubtitle.transform.localScale = Vector3.one;

        var sceneCameras = dispSubtitle.transform.parent.GetComponentsInChildren<Camera>();
        for (int sceneCameraIndex = 0; sceneCameraIndex < sceneCameras.Length; ++sceneCameraIndex) {
          var sceneCamera = sceneCameras[sceneCameraIndex];
          if (sceneCamera.orthographic) {
            dispSubtitle.parentCamera = sceneCamera;
            break;
          }
        }
      }
      // Every camera in the opening renders into the ScreenEffect capture texture, so the movie
      // reaches the screen only through the rendering plane whose shader gets the noise settings
      // below.
      var renderCameras = opening.GetComponentsInChildren<Camera>();
      foreach (var renderCamera in renderCameras) {
        renderCamera.targetTexture = SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.CaptureTexture;
      }
      SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(true);
      // The opening stays inactive while the shader is swapped and the fade-in starts, so its
      // first frame already passes through the noise effect.
      opening.SetActive(false);

      //ノイズ演出
      Material screenMaterial = SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.renderer.material;
      screenMaterial.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");
      SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.SetNoisePower(0.02f);
      screenMaterial.SetFloat("_NoiseWaveSize", 20);
      screenMaterial.SetFloat("_NoiseSpeed", -0.7f);
      panel.HideTitleAndDispSkip();
      SingletonBehaviour<Fade>.Instance.In();
      opening.SetActive(true);

      yield return new WaitForEndOfFrame();

      Singleton<SoundManager>.Instance.PlayLoadedBGM("OpeningBGM", false);

      // Polls every frame. The opening may be destroyed from elsewhere, or a skip may be
      // requested. On either, the fade-out and the switch to SelectCompanyState are started once,
      // and the loop breaks so they are not repeated. Until then, the ScreenEffect camera depth is
      // forced back to 0 each frame.
      while (true) {
        if (opening == null || isSkipMovie) {
          UnityUtils.InvokeAfterCoroutine(this, SingletonBehaviour<Fade>.Instance.Out(), delegate() {
            if (opening != null) {
              Destroy(opening);
              opening = null;
            }

            Enter<SelectCompanyState>();
          });
          break;
        }
        else {
          SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.camera.depth = 0;
        }
        yield return null;
      }
    }

    void OnSkipMovie() {
      isSkipMovie = true;
    }

    /// <summary>
    /// Switches this TitleState's own sub-state machine to AdvancedLoginSelectState, leaving the
    /// title screen state itself active.
    /// </summary>
    void OnAdvancedLogin() {
      Core.StateMachineExtensions.State<TitleState>(this).Enter<TitleStates.AdvancedLoginSelectState>();
    }

    /// <summary>
    /// Confirming wipes the cache and reloads the "main" scene from scratch. Cancelling changes
    /// nothing.
    /// </summary>
    void OnDeleteCache() {
      gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.OPTION_CLEAR_CACHE_CONFIRM),
        delegate() {
          CacheUtil.DeleteCache();
          Application.LoadLevel("main");
        }, delegate() {
          // Do nothing.
        });
    }


    private void SwapShaderForUnityEditor(GameObject target) {
    }
  }
}
