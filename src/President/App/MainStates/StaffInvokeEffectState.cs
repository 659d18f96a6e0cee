/*
 * Plays a staff skill's presentation as a game state. Set stores the skill context and its prepare
 * and complete handlers. EnterImpl finds the invoking building, locks the game UI when a cut-in is
 * shown and starts the effect coroutine. PlayEffect loads the staff's tall image, makes a
 * temporary copy of the building and runs PlayCutIn until the cut-in reports that it is complete.
 * The coroutine's finalizer calls onComplete and switches to InGameState, and LeaveImpl releases
 * the assets and objects the effect created and undoes the UI lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Object = UnityEngine.Object;

namespace President.App.MainStates
{
	public partial class StaffInvokeEffectState : PlayingState
	{
		protected SkillInvokeContext m_context;

		private Building m_baseBuilding;
		private Building m_temporaryBuilding;
		private AssetHolder m_assetBustup;

		private readonly Dictionary<string, AssetHolder> m_useEffectAssets = new Dictionary<string, AssetHolder>();

		public Action onComplete;
		public Action onPrepare;

		public StaffInvokeEffectState()
		{
		}

		public void Set(SkillInvokeContext setData)
		{
			m_context = setData;

			// Handlers are added with +=, so calling Set more than once on the same instance adds
			// them again each time.
			onPrepare += setData.OnPrepare;
			onComplete += setData.OnComplete;
		}

		protected override void EnterImpl()
		{
			m_baseBuilding = GridFacade.Instance.Retrieve(m_context.invokeBuilding);

			if (m_context.showCutInEffect)
			{
				// Paired with the Unlock in LeaveImpl, which checks the same flag.
				gameUI.Lock();
			}

			facade.StartStaffEffect();
			StartEffect();
		}

		protected override void LeaveImpl()
		{
			foreach (var asset in m_useEffectAssets)
			{
				if (asset.Value != null)
				{
					asset.Value.RequestRelease();
				}
			}

			m_useEffectAssets.Clear();

			GridCamera.Instance.ScreenEffect.SkillEffectPlane.PlayRemove();

			if (m_assetBustup != null)
			{
				m_assetBustup.RequestRelease();
				m_assetBustup = null;
			}

			if (m_temporaryBuilding != null)
			{
				Destroy(m_temporaryBuilding.gameObject);
				m_temporaryBuilding = null;
			}

			if (m_cutIn != null)
			{
				Destroy(m_cutIn.gameObject);
				m_cutIn = null;
			}

			if (m_context.showCutInEffect)
			{
				gameUI.Unlock();
			}

			if (facade != null)
			{
				facade.StartNormal();
			}
		}

		public void StartEffect()
		{
			if (onPrepare != null)
			{
				onPrepare.Invoke();
			}

			// The finalizer runs whether PlayEffect finishes or throws. e is the exception or
			// null, and onComplete runs before the error is logged and the state moves to
			// InGameState.
			this.StartCoroutineWithFinalizer(PlayEffect(),
				e =>
				{
					if (onComplete != null)
					{
						onComplete.Invoke();
					}

					if (e != null)
					{
						Base.logger.Error("{0}", e);
					}
					Enter<InGameState>();
				});
		}

		private SpecialistCutIn m_cutIn = null;

		/// <summary>
		/// The staff's cut-in: the staff's full picture is loaded and shown with a copy of the
		/// invoking building. Skills without a cut-in show nothing here.
		/// </summary>
		private IEnumerator PlayEffect()
		{
			if (!m_context.showCutInEffect || m_context.staff == null)
			{
				yield break;
			}

			AssetHolder bustup = null;
			// The loader reports through a callback, so the loop polls each frame until the
			// callback has set bustup.
			m_context.staff.tallImage.Load(x => bustup = x);
			while (bustup == null)
			{
				yield return null;
			}
			// Kept in a field so LeaveImpl can release it.
			m_assetBustup = bustup;

			m_temporaryBuilding = facade.CreateBuilding(m_context.invokeBuilding, BuildingConfig.External);

			yield return StartCoroutine(PlayCutIn());
		}

		private IEnumerator PlayCutIn()
		{
			var cutIn =
				((GameObject)Instantiate(Resources.Load<GameObject>("Logo/SpecialistCutIn"))).GetComponent<SpecialistCutIn>();
			m_cutIn = cutIn;

			// Parented under the UI's center anchor, then local position, rotation and scale are
			// reset so the cut-in sits centred at unit size.
			cutIn.transform.parent = GameUI.Instance.Anchors.Center.transform;
			cutIn.transform.localPosition = Vector3.zero;
			cutIn.transform.localRotation = Quaternion.identity;
			cutIn.transform.localScale = Vector3.one;

			cutIn.Setup(m_context.invokeBuilding, m_context.staff, m_temporaryBuilding, (Texture2D)m_assetBustup.asset);

			while (!cutIn.IsComplete)
			{
				yield return new WaitForEndOfFrame();
			}

			Destroy(cutIn.gameObject);
			m_cutIn = null;
		}

		/// <summary>
		/// Parses effect names by fixed-width suffixes. The last two characters choose waiting
		/// ("_s") or not ("_n"), the two before them choose the target, and the two before those
		/// give the group number. For example, "fx01_u_s" gives group 1, USE_BUILDING and isWait
		/// true. Names with an unknown code or a non-numeric group are skipped, and the
		/// SortedDictionary returns groups in ascending order.
		/// </summary>
		private static IDictionary<int, List<Effect>> ParseUseEffects(IEnumerable<string> effects)
		{
			var collection = new SortedDictionary<int, List<Effect>>();

			foreach (var effect in effects)
			{
				var key = effect;

				// When the name contains a dot, only the part before the first comma is used as
				// the key, while effectName keeps the full string.
				if (key.IndexOf('.') != -1)
				{
					key = key.Split(',')[0];
				}

				var parseResult = new Effect {effectName = effect};

				switch (key.Substring(key.Length - 2, 2))
				{
					case "_s":
						parseResult.isWait = true;
						break;
					case "_n":
						parseResult.isWait = false;
						break;
					default:
						continue;
				}

				switch (key.Substring(key.Length - 4, 2))
				{
					case "_s":
						parseResult.target = Effect.Target.SCREEN;
						break;
					case "_u":
						parseResult.target = Effect.Target.USE_BUILDING;
						break;
					case "_t":
						parseResult.target = Effect.Target.TARGET_BUILDING;
						break;
					case "_m":
						parseResult.target = Effect.Target.MOVE_USE_TO_TARGET;
						break;
					default:
						continue;
				}

				int group;

				if (!int.TryParse(key.Substring(key.Length - 6, 2), out group))
				{
					continue;
				}

				if (group != -1 && !collection.ContainsKey(group))
				{
					collection.Add(group, new List<Effect>());
				}

				collection[group].Add(parseResult);
			}

			return collection;
		}

		private class Effect
		{
			public Target target;
			public bool isWait;
			public string effectName = string.Empty;

			public enum Target
			{
				SCREEN = 0,
				USE_BUILDING = 1,
				TARGET_BUILDING = 2,
				MOVE_USE_TO_TARGET = 3,
			}
		}
	}
}
