/*
 * Plays the visual and sound effects of a skill used in PvP, one event after another, then returns
 * to InGameState. Set loads an event's context and adds its OnComplete to onComplete; AddQueue
 * stores later events. Each run preloads the effect assets the event needs, then plays the named
 * building effects in priority order while coins fly alongside. The finalizer fires onComplete,
 * then either releases the assets and starts the next queued event or enters InGameState. Leaving
 * releases assets, unlocks the UI and invokes OnComplete of any event still queued.
 */
namespace President.App.MainStates
{
	using Core;
    using President.Common;
	using President.Grid;
	using President.Models;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Object = UnityEngine.Object;

	public class PvPEventEffectState : PlayingState
	{
		protected SkillInvokeContext m_context;
		protected PvPSkillEvent m_type;
		protected string m_childName;
		private Building m_baseBuilding;
		public Action onComplete;
		/// <summary>
		/// Effect assets by name; a null value means the load hasn't answered yet, and each held
		/// asset is released with the default label when an event ends.
		/// </summary>
		private readonly Dictionary<string, AssetHolder> m_useEffectAssets = new Dictionary<string, AssetHolder>();
		/// <summary>
		/// Events waiting to play after the current one; LeaveImpl invokes OnComplete of any that
		/// are left.
		/// </summary>
		private Queue<PvpEventContext> m_eventQueue = new Queue<PvpEventContext>();
		private SoundManager m_SoundManager { get { return Singleton<SoundManager>.Instance; } }



		public PvPEventEffectState()
		{
		}

		public void Set(PvpEventContext setData)
		{
			m_type = setData.type;
			m_context = setData.context;
			m_childName = setData.objectName;
			// Handlers add up, so onComplete is invoked and then cleared after each event, which
			// fires each handler once.
			onComplete += setData.context.OnComplete;
		}

		public void AddQueue(PvpEventContext queue)
		{
			m_eventQueue.Enqueue(queue);
		}

		protected override void EnterImpl()
		{
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SkillEffectPlane.Play();
			// The invoking building is looked up before effects play; USE_BUILDING effects and the
			// card coin are placed on it.
			m_baseBuilding = SingletonBehaviour<GridFacade>.Instance.Retrieve(m_context.invokeBuilding);
			gameUI.Lock();
			facade.StartStaffEffect();
			StartEffect();
		}

		protected override void LeaveImpl()
		{
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SkillEffectPlane.PlayRemove();
			foreach (var asset in m_useEffectAssets) {
				if (asset.Value != null) {
					asset.Value.RequestRelease("default");
				}
			}
			m_useEffectAssets.Clear();
			gameUI.Unlock();
			if (facade != null) {
				facade.StartNormal();
			}
			// Fires only if the finalizer hasn't already run it.
			if (onComplete != null) {
				onComplete();
				onComplete = null;
			}
			while (m_eventQueue.Count > 0) {
				var queue = m_eventQueue.Dequeue();
				queue.context.OnComplete/*ログ的なふるまいで反対側（PvPMainState）では呼ばれない*/.SafeInvoke();
			}
		}

		public void StartEffect()
		{
			// The finalizer runs when PlayEffect ends or throws; e is the exception, if any, and
			// it is logged after onComplete fires.
			this.StartCoroutineWithFinalizer(PlayEffect(), e => {
				if (onComplete != null) {
					onComplete();
					onComplete = null;
				}
				if (e != null) {
					Base.logger.Error("{0}", e);
				}
				// When another event is queued, this event's assets are released and the next
				// event is loaded and played in the same state.
				if (m_eventQueue.Any()) {
					foreach (var asset in m_useEffectAssets) {
						if (asset.Value != null)
							asset.Value.RequestRelease("default");
					}
					m_useEffectAssets.Clear();
					var queue = m_eventQueue.Dequeue();
					Set(queue);
					m_baseBuilding = SingletonBehaviour<GridFacade>.Instance.Retrieve(m_context.invokeBuilding);
					StartEffect();
				}
				else {
					Enter<InGameState>();
				}
			});
		}

		private IEnumerator PlayEffect()
		{
			yield return PreloadAssets();

			// Both run together, and PlayEffect, and with it the finalizer, ends only after both
			// have finished.
			var coins = StartCoroutine(PlayCoinEffects());
			yield return PlayEffects();
			yield return coins;
		}

		private IEnumerator PreloadAssets()
		{
			// Names of the assets PlayEffects and PlayCoinEffects may use; duplicates are dropped
			// before loading.
			var preloadRequests = new List<string>();
			//調べるエフェクトを洗い出す。
			preloadRequests.Add(SkillDef.GetEffectState(facade.coinRenderTextureTargetBuilding, m_context.skill, true));
			var useEffects = m_context.skill.GetAllStateEffects(facade.coinRenderTextureTargetBuilding.modelRef);
			if (useEffects != null) {
				foreach (var effect in useEffects) {
					if (effect.effect != null)
						preloadRequests.Add(effect.effect);
				}
			}

			if (m_context.effect != null)
			{
				if(m_context.effect.hp != null)
					preloadRequests.Add(m_context.effect.hp);
				if(m_context.effect.credit != null)
					preloadRequests.Add(m_context.effect.credit);
				if(m_context.effect.effect != null)
					preloadRequests.Add(m_context.effect.effect);
				if(m_context.effect.popups != null) {
					foreach(var effect in m_context.effect.popups) {
						// Each valid popup type needs both variants, the true and false forms.
						if(Array.IndexOf(SkillFX.Popup.popupTypes,effect.effectType) >= 0) {
							//ポップアップの種類が有効である場合はアセットを要求する。
							preloadRequests.Add(SkillDef.GetPopupEffect(effect.effectType,true));
							preloadRequests.Add(SkillDef.GetPopupEffect(effect.effectType,false));
						}
					}
				}
			}

			foreach (var preloadRequest in preloadRequests.Distinct()) {
				var targetStr = preloadRequest;
				// The slot is filled with null before the request, so the wait below counts it
				// even if the callback comes later.
				m_useEffectAssets[targetStr] = null;
				PreloadAssetUtil.PreloadAsset(targetStr, (a) => {
					// An asset that can't be had is dropped, so it doesn't hold up the wait.
					if (a is NullAssetHolder) {
						m_useEffectAssets.Remove(targetStr);
						return;
					}
					m_useEffectAssets[targetStr] = a;
				});
			}

			// Ends when no slot is null, that is when every load has answered.
			var waitUntil = new WaitUntil(() => m_useEffectAssets.Count(asset => asset.Value == null) == 0);

			yield return waitUntil;
		}

		private IEnumerator PlayEffects()
		{
			// Horizontal offsets by building size on Y, used by MOVE_USE_TO_TARGET.
			var offsetPositions = new Dictionary<int, Vector3>{
				{ 1, new Vector3(-0.25f, 0f, 0)},
				{ 2, new Vector3(0.0f, 0f, 0)},
				{ 3, new Vector3(0.25f, 0f, 0)},
			};
			var targetStr = SkillDef.GetEffectState(facade.coinRenderTextureTargetBuilding, m_context.skill);

			// Effects on the target go under the child named by the effect state, or under the
			// building itself when that name is empty.
			var targetNode =
				string.IsNullOrEmpty(targetStr)
				? facade.coinRenderTextureTargetBuilding.modelRef.buildObj.transform
				: facade.coinRenderTextureTargetBuilding.modelRef.buildObj.transform.FindChild(targetStr);

			// Groups come out in ascending priority order, since ParseUseEffects returns a
			// SortedDictionary.
			var effects = ParseUseEffects(
				from useEffect in m_context.skill.GetAllStateEffects(facade.coinRenderTextureTargetBuilding.modelRef)
				where useEffect.effect != null
					select useEffect.effect
			);
			foreach (var element in effects) {
				foreach (var effect in element.Value) {
					GameObject obj = null;
					switch (effect.target) {
					case UseEffectInfo.EffectTarget.SCREEN:
						// Screen effects go through GridFacade and leave obj null, so neither the
						// numbers nor the waiting apply to them.
						SingletonBehaviour<GridFacade>.Instance.AddEffectForSkill(effect.effectName);
						break;
					case UseEffectInfo.EffectTarget.MOVE_USE_TO_TARGET:
						obj = facade.Instantiate(effect.effectName, facade.coinRenderTextureTargetBuilding.transform);
						// Example: sizeY 3 gives shootPosition + (0.25, 0, 0.5); a size outside 1
						// to 3 falls back to shootPosition + (0.5, 0, 0).
						var pos = m_context.shootPosition + new Vector3(0.5f, 0);
						if(offsetPositions.ContainsKey(m_context.sizeY)){
							pos = m_context.shootPosition + new Vector3(0, 0, 0.5f) + offsetPositions[m_context.sizeY];
						}
						obj.transform.position = pos;
						// The animation named anim is rewound to its start both before and after
						// Play, so it begins from time zero.
						obj.animation.Stop();
						obj.animation["anim"].time = 0f;
						obj.animation["anim"].normalizedTime = 0f;
						obj.animation.Play();
						obj.animation["anim"].time = 0f;
						obj.animation["anim"].normalizedTime = 0f;
						break;
					case UseEffectInfo.EffectTarget.USE_BUILDING:
						obj = facade.Instantiate(effect.effectName, m_baseBuilding.transform);
						break;
					case UseEffectInfo.EffectTarget.TARGET_BUILDING:
						obj = facade.Instantiate(effect.effectName, targetNode);
						break;
					}
					// Effects with Minus and Plus children show the skill's default hp and credit
					// values.
					if ((obj != null) && (m_context.skill != null)) {
						if(m_context.skill.defaultBlock.hp != null)
							obj.transform.FindChild("Minus").GetComponent<President.Grid.skill.num>().setMinus(m_context.skill.defaultBlock.hp);
						if(m_context.skill.defaultBlock.credit != null)
							obj.transform.FindChild("Plus").GetComponent<President.Grid.skill.num>().setPlus(m_context.skill.defaultBlock.credit);
					}

					// Only waiting effects hold up the loop. Children without a trail mesh are
					// hidden, and the next effect starts after the trails finish.
					if ((obj != null) && effect.isWait) {
						var active = false;
						var emitter = obj.GetComponentsInChildren<CapsuleTrailMesh>();
						obj.ForEachChild(c => !(c.GetComponent<CapsuleTrailMesh>() != null),true, c => c.gameObject.SetActive(false));
						// Without a trail mesh there is nothing to wait for.
						if (emitter.Length == 0) continue;
						obj.AddComponent<AssetHolderAutoRelease>().Set(m_useEffectAssets[effect.effectName]);

						// A non-looping particle is waited on until its trail meshes are gone;
						// otherwise the wait lasts until each emitter reports a last update frame
						// of zero or more.
						if(ParticleUtility.AttachParticleAndReturnIsNoLoop(obj))
							yield return new WaitUntil(() => obj.GetComponentsInChildren<CapsuleTrailMesh>().Length == 0);
						else
							yield return new WaitUntil(() => emitter.Select(c => c.GetLastUpdateFrame()).All(c => c >= 0/*0: NODATA -1：NOTFOUND*/));
						// A negative frame left after the wait hides the effect and raises a
						// ConnectionTimeout error through ErrorHandler.
						if(emitter.Any(c => c.GetLastUpdateFrame() < 0)) {
							obj.SetActive(false);
							ErrorHandler.OccurError(ErrorType.ConnectionTimeout);
						}

						// Frames are then yielded for as long as any emitter reports that it is
						// not Busy.
						active = emitter.Any(c => !c.Busy());
						while (active) {
							active = emitter.Any(c => !c.Busy());
							yield return null;
						}
					}
				}
			}
		}

		/// <summary>
		/// One playable effect parsed from its name: where it appears and whether the sequence
		/// waits on it.
		/// </summary>
		private class UseEffectInfo
		{
			public bool isWait;

			public string effectName = string.Empty;

			public EffectTarget target;

			public enum EffectTarget : int
			{
				SCREEN = 0
				, USE_BUILDING = 1
				, TARGET_BUILDING = 2
				, MOVE_USE_TO_TARGET = 3
			}
		}

		/// <summary>
		/// Reads each effect name from its end. The last two characters give waiting (_s) or not
		/// (_n), the two before them give the target (_s screen, _u using building, _t target
		/// building, _m move), and the two before those give a two-digit priority. Example:
		/// ab_03_m_n gives priority 3, MOVE_USE_TO_TARGET and no wait. Names with an unknown suffix
		/// or a non-numeric priority are skipped.
		/// </summary>
		private static IDictionary<int, List<UseEffectInfo>> ParseUseEffects(
			IEnumerable<string> effects
		)
		{
			var map = new SortedDictionary<int, List<UseEffectInfo>>();
			foreach (var effect in effects) {
				var s = effect;
				// A name containing a dot is cut at its first comma for parsing, while effectName
				// keeps the whole string.
				if (s.IndexOf('.') != -1) {
					s = s.Split(',')[0];
				}

				var data = new UseEffectInfo() { effectName = effect };
				UseEffectInfo info;
				var f = s.Substring(s.Length - 2, 2);
				switch (f)
				{
				case "_s":
					info = data;
					info.isWait = true;
					break;
				case "_n":
					info = data;
					info.isWait = false;
					break;
				default:
					continue;
				}

				var t = s.Substring(s.Length - 4, 2);
				switch (t) {
				case "_s":
					data.target = UseEffectInfo.EffectTarget.SCREEN;
					break;
				case "_u":
					data.target = UseEffectInfo.EffectTarget.USE_BUILDING;
					break;
				case "_t":
					data.target = UseEffectInfo.EffectTarget.TARGET_BUILDING;
					break;
				case "_m":
					data.target = UseEffectInfo.EffectTarget.MOVE_USE_TO_TARGET;
					break;
				default:
					continue;
				}

				int priority;
				var p = s.Substring(s.Length - 6, 2);
				if (!int.TryParse(p, out priority)) {
					continue;
				}
				if (priority != -1 && !map.ContainsKey(priority)) {
					map.Add(priority, new List<UseEffectInfo>());
				}
				map[priority].Add(data);
			}

			return map;
		}

		private IEnumerator PlayCoinEffects()
		{
			var skillAvailable = false;

			// Nothing flies when the skill can't be invoked.
			skillAvailable = m_context.skill.CanInvoke();

			if (!skillAvailable) {
				yield break;
			}

			string creditEffect = null;
			string creditTarget = null;
			string hpEffect = null;
			string hpTarget = null;
			bool playSound = false;
			if (m_context.effect!=null){
				if(m_context.effect.hp != null) {
					// hp and credit read as target;effect, where the target is a coordinate
					// string; fewer than two parts leave that side unused.
					String[] b = m_context.effect.hp.Split(new string[]{";"},StringSplitOptions.None);
					if(b.Length >= 2) {
						hpTarget = b[0];
						hpEffect = b[1];
					}
				}
				
				if(m_context.effect.credit != null) {
					String[] a = m_context.effect.credit.Split(new string[]{";"},StringSplitOptions.None);
					if(a.Length >= 2) {
						creditTarget = a[0];
						creditEffect = a[1];
					}
				}

				playSound = (m_context.effect.sound == "play");
			}
			int countCredit = 0;
			int countHP = 0;
			// Counts are how far the base counts exceed the detail's; e.g. a base credit of 5 and
			// a detail of 3 give 2.
			if (creditEffect != null)
				countCredit = m_context.baseCreditCount-m_context.detail.creditCount;
			if (hpEffect != null)
				countHP = m_context.baseHpCount-m_context.detail.hpCount;

			var coins = new List<StaffEffectCollectCoin>();

			// Coins fly only if a count changed, and their number is the larger count, not the
			// sum: with credit 2 and hp 3, three coins fly, the first two credit and the last hp.
			for (int i = 0; i < ((m_context.baseHpCount != m_context.detail.hpCount || m_context.baseCreditCount != m_context.detail.creditCount)?System.Math.Max(countCredit,countHP):0); ++i){
				string state = creditEffect;
				string items = creditTarget;
				// Credit is used for the first countCredit coins, and hp for the rest or whenever
				// credit is unset.
				if (state == null || items == null || i>=countCredit){
					state = hpEffect;
					items = hpTarget;
				}

				// PvPSkillEvent has no FinalEffect here (one added would be picked by ChooseEvent);
				// NONE, the value ChooseEvent never picks, stands in for it.
				if (m_type != PvPSkillEvent.NONE) {
					SingletonBehaviour<Main>.Instance.soundManager.PlaySE(SoundManager.SoundName.SE_PYUPYU.ToString());
				}

				if (state != null && items != null) {
					var p = SingletonBehaviour<GridFacade>.Instance.Retrieve(new Coord(items));
					// A coordinate with no building adds no coin and no delay.
					if (p != null) {
						var model = p.modelRef;
						if (playSound)
							m_SoundManager.PlaySE(SkillDef.GetSound(model,m_context.skill));

						var coin = SingletonBehaviour<GridFacade>.Instance.AddCoin(model, state, DefManager.SkillCoinSpeed, DefManager.SkillCoinFrame);

						coins.Add(coin);
						// Each coin launches a hundredth of a second after the one before it.
						yield return new WaitForSeconds(0.01f);
					}
				}
			}

			// A card draw adds one coin from the invoking building, with its own sound.
			if (m_context.effect != null && m_context.effect.cardDraw != null)
			{
				var card = SingletonBehaviour<GridFacade>.Instance.AddCoin(
								m_baseBuilding.modelRef, DefManager.SkillCoinGetPlusCard,
								DefManager.SkillCoinSpeed, DefManager.SkillCoinFrame);
				coins.Add(card);
				m_SoundManager.PlaySE(SoundManager.SoundName.SE_CARD.ToString());
			}

			// Each coin's fault event plays the coin charge sound.
			coins.ForEach(x=>{
				x.fault+=()=>m_SoundManager.PlaySE(SoundManager.SoundName.SE_COIN_CHARGE.ToString());
			});
			yield return coins;
		}
	}
}

namespace President
{
	using System;
	using System.Linq;
	using UnityEngine;

	public static class PreloadAssetUtil
	{
		/// <summary>
		/// Where the effect asset of this name is kept: the "FX" prefab bundle.
		/// </summary>
		public static AssetLocation Location(string name)
		{
			return AssetLocation.PrefabBundle("FX", name);
		}

		/// <summary>
		/// Loads the effect asset under the default label; callback gets its holder (a
		/// NullAssetHolder when it cannot be had), which the caller releases with that label.
		/// </summary>
		public static void PreloadAsset(string name, Action<AssetHolder> callback)
		{
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(Location(name), callback);
		}

		/// <summary>
		/// An instance of the effect asset that PreloadAsset loaded, under parent at its local
		/// origin; null when that asset is not loaded.
		/// </summary>
		public static GameObject Instantiate(string name, Transform parent)
		{
			var location = Location(name);
			// The holder is found among all assets the loader keeps, by comparing locations.
			var holder = SingletonBehaviour<AssetLoader>.Instance.GetAll().FirstOrDefault(x => location.Equals(x.location));
			if (holder == null || holder.asset == null) {
				return null;
			}
			var obj = (GameObject)UnityEngine.Object.Instantiate(holder.asset);
			obj.transform.Setup(parent, Vector3.zero);
			return obj;
		}
	}

	public static class ErrorHandler
	{
		/// <summary>
		/// Raises a client error of this type as an application error: Main shows it and reboots.
		/// </summary>
		public static void OccurError(ErrorType type)
		{
			SingletonBehaviour<App.Main>.Instance.HandleApplicationError(new ClientError(type.ToString(), type));
		}
	}
}
