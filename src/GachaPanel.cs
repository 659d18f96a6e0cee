/*
 * Gacha screen whose rolling animation follows a GachaManager. Setup must be called first to bind
 * the manager; after that, its ready and roll events move the animator from start to wait to
 * finish. The skip button is hidden during tutorials and once the manager reports completion, and
 * OnDestroy removes the handlers.
 */
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Views;

/// <summary>
/// ガチャ用パネル
/// </summary>
[UnselectGrid]
public class GachaPanel : BasicPanel
{
	[SerializeField]
	private GameObject skipButton;
	[SerializeField]
	private GameObject rolling;

	private GachaManager mgr;


	public void Setup(GachaManager mgr)
	{
		this.mgr = mgr;

		this.skipButton.GetComponent<tk2dCameraAnchor>().AnchorCamera = SingletonBehaviour<UICamera>.Instance.mainCamera.camera;

		// チュートリアル時はスキップ不可
		this.skipButton.SetActive(!this.mgr.IsTutorial);

		this.mgr.OnReadyForRoll += this.HandleReadyForRoll;
		this.mgr.OnRoll += this.HandleRoll;

		this.rolling.GetComponent<Animator>().Play("start");
	}

	private void HandleReadyForRoll()
	{
		this.rolling.GetComponent<Animator>().Play("wait");
	}

	private void HandleRoll()
	{
		this.rolling.GetComponent<Animator>().Play("finish");
	}


	void OnDestroy()
	{
		this.mgr.OnReadyForRoll -= this.HandleReadyForRoll;
		this.mgr.OnRoll -= this.HandleRoll;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		// Update already runs on frames before Setup, when no manager is bound yet.
		if (this.mgr == null)
		{
			return;
		}

		if (this.mgr.IsComplete())
		{
			this.skipButton.SetActive(false);
		}
	}

	void OnSkip()
	{
		if (this.mgr == null)
		{
			return;
		}

		this.mgr.OnSkip();
	}
}
