using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tutorial;
using President.Views;

/// <summary>
/// The roulette (gacha) show: Setup takes the drawn result and makes the won building for
/// display; the roll waits (OnReadyForRoll), rolls (OnRoll) and completes, or is skipped; the
/// result panel then shows what came out, with its retry button.
/// </summary>
public class GachaManager : SingletonBehaviour<GachaManager>, IFramerateRequester
{
	/// <summary>
	/// Set when the show should end at once (a retry).
	/// </summary>
	public static bool enableQuickAnim;

	[SerializeField]
	private float m_readyTime = 1f;

	[SerializeField]
	private float m_rollTime = 2f;

	private bool m_complete;
	private bool m_skip;
	private GachaResultPanel m_resultPanel;
	private Action<GachaResultPanel> m_onRetry;

	public event Action OnReadyForRoll = () => { };
	public event Action OnRoll = () => { };

	public GachaModel Model { get; private set; }

	public GachaDrawModel ElectedModel { get; private set; }

	/// <summary>
	/// The won building, shown on the stage.
	/// </summary>
	public GameObject TemporaryBuilding { get; private set; }

	public bool IsCompleteSetup { get; private set; }

	public bool IsForcedSkip { get { return enableQuickAnim && IsCompleteSetup; } }

	public bool IsTutorial { get { return TutorialController.Instance != null && TutorialController.Instance.processing; } }

	public bool IsComplete()
	{
		return m_complete;
	}

	FramerateController.State IFramerateRequester.GetRate()
	{
		return FramerateController.State.ACTIVE;
	}

	public IEnumerator Setup(GachaModel model, GachaDrawModel elected, Action<bool> onComplete)
	{
		Model = model;
		ElectedModel = elected;
		m_complete = false;
		m_skip = false;
		var item = elected.items.FirstOrDefault();
		var facade = GridFacade.Instance;
		if (item != null && facade != null)
		{
			var building = facade.CreateBuildingForDisplay(Def<BuildingDef>.Get(item.buildingId));
			if (building != null)
			{
				TemporaryBuilding = building.gameObject;
				TemporaryBuilding.transform.parent = transform;
				TemporaryBuilding.transform.localPosition = Vector3.zero;
			}
		}
		if (TemporaryBuilding == null)
		{
			TemporaryBuilding = new GameObject("GachaBuilding");
			TemporaryBuilding.transform.parent = transform;
		}
		yield return null;
		IsCompleteSetup = true;
		onComplete(true);
		StartCoroutine(Roll());
	}

	IEnumerator Roll()
	{
		yield return Wait(m_readyTime);
		OnReadyForRoll();
		yield return Wait(m_rollTime);
		OnRoll();
		m_complete = true;
	}

	IEnumerator Wait(float seconds)
	{
		for (var t = 0f; t < seconds && !m_skip; t += Time.deltaTime)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Ends the roll at once.
	/// </summary>
	public void OnSkip()
	{
		m_skip = true;
	}

	/// <summary>
	/// Shows what came out; onEnd runs when the panel closes.
	/// </summary>
	public void SetupResult(Action onEnd)
	{
		m_resultPanel = SingletonBehaviour<PanelManager>.Instance.Show<GachaResultPanel>("GachaResultPanel");
		m_resultPanel.Set(ElectedModel);
		m_resultPanel.OnRequestClose += () => onEnd();
		m_resultPanel.OnRetry += () => {
			if (m_onRetry != null) m_onRetry(m_resultPanel);
		};
	}

	/// <summary>
	/// Lets the result panel's retry button draw again from the given model.
	/// </summary>
	public void SetupResultOnRetry(GachaModel model, Action<GachaResultPanel> onRetry)
	{
		Model = model;
		m_onRetry = onRetry;
		if (m_resultPanel != null)
		{
			m_resultPanel.RetryButton.gameObject.SetActive(true);
		}
	}

	public void CleanupMain()
	{
		StopAllCoroutines();
		IsCompleteSetup = false;
	}

	public void CleanupResult()
	{
		if (m_resultPanel != null)
		{
			m_resultPanel.Hide();
			m_resultPanel = null;
		}
	}

	public void Cleanup()
	{
		CleanupMain();
		if (TemporaryBuilding != null)
		{
			Destroy(TemporaryBuilding);
			TemporaryBuilding = null;
		}
	}
}

/// <summary>
/// What came out of the roulette, with the buttons to leave or to roll again.
/// </summary>
public class GachaResultPanel : BasicPanel
{
	public Button RetryButton;

	public Button CloseButton;

	public event Action OnRetry = () => { };

	public GachaDrawModel model { get; private set; }

	public void Set(GachaDrawModel model)
	{
		this.model = model;
		if (RetryButton != null)
		{
			RetryButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The retry button's handler.
	/// </summary>
	public void Retry()
	{
		OnRetry();
	}

	public void DisableButtons()
	{
		if (RetryButton != null) RetryButton.SetEnable(false);
		if (CloseButton != null) CloseButton.SetEnable(false);
	}

	public void EnableButtons()
	{
		if (RetryButton != null) RetryButton.SetEnable(true);
		if (CloseButton != null) CloseButton.SetEnable(true);
	}
}
