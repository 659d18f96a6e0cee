/*
 * Runs queued tutorial instruction sequences one at a time and provides the helpers those
 * instructions call: input and UI locks, speech panels, talk characters, arrows, field ranges and
 * panels. Requests come in through ExecuteTutorial, directly or through ExecuteInstruction and
 * mission INSTRUCTION events once Initialize has subscribed. They wait in a queue until LateUpdate
 * finds nothing processing and ActionSender idle, then start as a coroutine. The coroutine runs
 * each instruction against this controller, waits for it, and reports the provider's persistent
 * flag to the completion callback. ClearTutorial tears all of this state down.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using Data = President.Models.Defs;

using Core;
using President.Grid;
using President.TalkChara;
using President.UI;
using President.Views;

namespace President.Tutorial
{
    public class TutorialController : SingletonBehaviour<TutorialController>
    {
        private static readonly Logger logger = new Logger("president.tutorial.tutorial_controller");
		/// <summary>
		/// Set whenever the receipter list changes; LateUpdate runs one TryMatch pass and clears
		/// it, so several registrations in a single frame cost only one matching pass.
		/// </summary>
		private bool m_needTryMatch;

		/// <summary>
		/// Holds a provider together with its callbacks so they can wait in the queue until
		/// LateUpdate starts them.
		/// </summary>
		private class InstructionRequest
		{
			public readonly IInstructionsProvider m_instructions;
			public readonly Action m_onStart;
			public readonly Action<bool> m_onComplete;
			
			public InstructionRequest(IInstructionsProvider ins, Action start, Action<bool> complete)
			{
				m_instructions = ins;
				m_onStart = start;
				m_onComplete = complete;
			}
		}
		
		/// <summary>
		/// Set when LateUpdate dequeues a request and cleared when that run ends or stops on null
		/// instructions; while true no further queued request starts.
		/// </summary>
		public bool processing
		{
			get; private set;
		}

		public Data.SceneDef currentScene
		{
			get;
			set;
		}

		/// <summary>
		/// When false, Initialize does not subscribe to mission events, so missions never start
		/// tutorials; direct ExecuteTutorial calls still queue normally.
		/// </summary>
		[SerializeField]
		private bool m_enabled;
		
		[SerializeField]
		private TutorialArrow m_arrowPrefab;
		[SerializeField]
		private GameObject m_FingerPrefab;
		/// <summary>
		/// Instance created by ShowFinger(true); ShowFinger(false) destroys whatever this currently
		/// refers to.
		/// </summary>
		private GameObject m_tempHand;

		[SerializeField]
		private PanelTutorialMessage m_tutorialMessagePanel;
		
		/// <summary>
		/// FIFO of tutorial events, filled by AddEvent and drained one at a time by GetEvent.
		/// </summary>
		private Queue<TutorialEventType> m_tutorialEvents = new Queue<TutorialEventType>();
		
		public List<GameObject> activePanelObjects = new List<GameObject>();

		/// <summary>
		/// Stays null until the first tutorial run loads it for the session locale, so Say and
		/// ResolveMessage depend on a run having started.
		/// </summary>
		private Models.LangPack m_currentLangPack;
		/// <summary>
		/// The single message panel on screen; Say replaces it and ShutUp destroys it.
		/// </summary>
		private PanelTutorialMessage m_talker;

        private readonly List<PanelTutorialMessage> m_talkers = new List<PanelTutorialMessage>();

		private readonly List<TutorialArrowReceipter> m_receipters = new List<TutorialArrowReceipter>();
		private readonly List<TutorialArrow> m_arrows = new List<TutorialArrow>();
		private readonly List<FieldRange> m_fieldRanges = new List<FieldRange>();
		private readonly Queue<InstructionRequest> m_queueInstruction = new Queue<InstructionRequest>();

		private List<LockerController> m_lockerControllers = new List<LockerController>();

		private Panel m_housePanel;

		/// <summary>
		/// Talk characters keyed by slot; CreateCharacter fills a slot and the Destroy methods
		/// empty it.
		/// </summary>
		private Dictionary<int, Character> m_characters = new Dictionary<int,Character>();
		private bool m_nowLoading = false;

        public SEHandle seHandle;
        public President.Grid.Building m_selectedBuilding = null;
        /// <summary>
        /// Animator of the most recently created character, not of a particular slot; every fade
        /// method plays on this one regardless of the slot passed.
        /// </summary>
        private Animator m_characterPrefab;

		public List<LockerController> lockerControllers
		{
			get { return m_lockerControllers; }
		}
        public President.Grid.Building selectedBuilding
        { 
            get { return m_selectedBuilding; }
            set { m_selectedBuilding = value; }
        }
        /// <summary>
        /// Looked up with GetComponent on every access rather than cached.
        /// </summary>
        public SpotlightController spotlight
        {
            get { return GetComponent<SpotlightController>(); }
        }
		
		/// <summary>
		/// The object starts inactive, so the frame loop does not start queued requests until
		/// Acquire activates it.
		/// </summary>
		protected void Awake()
		{
			var instance = TutorialController.Instance;
			gameObject.SetActive(false);
		}
		
		public void Acquire()
		{
			gameObject.SetActive(true);
		}
		
		public void Initialize(Models.Session session)
		{
			if(m_enabled)
			{
				session.user.missions.OnEvent += MissionEventHundler;
			}
		}
		
		public void MissionEventHundler(Models.Missions.Event evt)
		{
			if(evt.type == Models.Missions.EventType.INSTRUCTION)
			{
				ExecuteInstruction(evt.instructions);
			}
		}

		public void ExecuteInstruction(Instructions insts)
		{
			ExecuteInstruction(insts, null, null);
		}

		public void ExecuteInstruction(Instructions insts, Action onStart, Action<bool> onComplete)
		{
			ExecuteTutorial(insts, onStart, onComplete);
		}

		public void ExecuteTutorial(IInstructionsProvider def)
		{
			ExecuteTutorial(def, null, null);
		}

		/// <summary>
		/// Null providers are ignored. LateUpdate is called directly so that, when idle, the
		/// request starts within this call instead of on the next frame; otherwise it waits in the
		/// queue.
		/// </summary>
		public void ExecuteTutorial(IInstructionsProvider def, Action onStart, Action<bool> onComplete)
		{
			if(def == null)
			{
				return;
			}

			m_queueInstruction.Enqueue(new InstructionRequest(def, onStart, onComplete));

			LateUpdate();
		}

		/// <summary>
		/// StopAllCoroutines ends any running tutorial without calling its onComplete, and it runs
		/// before FadeoutDestroyAllAnimate so the delayed destroy that method starts survives.
		/// Queued requests are not removed; Purge does that.
		/// </summary>
		public void ClearTutorial()
		{
			Cleanup();
			UnlockAllFeature();
			ClearArrow();
			var user = Models.Session.current.user;
			user.InvokeEvents();
			user.SetDirty();
			user.missions.ClearNewMissionList();
			processing = false;
			Models.Session.current.Purge();
			StopAllCoroutines();
			ShutUp();
			FadeoutDestroyAllAnimate();

		}

        public string ResolveMessage (Models.LangEntry.Ref entry)
        {
            return m_currentLangPack.Get(entry.id);
        }

		/// <summary>
		/// onStart fires before the null-instructions check, so it runs even for a provider that
		/// then stops early; in that case onComplete is never called.
		/// </summary>
		private IEnumerator _ExecuteTutorial(IInstructionsProvider def, Action onStart, Action<bool> onComplete)
		{
			if(onStart != null)
			{
				onStart();
			}

			if(m_currentLangPack == null)
			{
				m_currentLangPack = Models.SerializableAsset<Models.LangPack>.Get(Models.Session.current.locale);
			}

			if(def.instructions == null)
			{
				logger.Error("ExecuteTutorial - instructions is null. {0}", def.GetType().Name);
				processing = false;
				yield break;
			}

			Prepare(def);
			
			// One frame passes after Prepare, and another after each instruction's wait, before the
			// next one executes.
			yield return null;
			
			// Set again here because the frame spent above may follow a ClearTutorial or other
			// reset of the flag.
			processing = true;
			
			foreach(var instruction in def.instructions)
			{
				instruction.Execute(this);
				yield return StartCoroutine(instruction.Wait());
				
				yield return null;
			}
			
			// Cleared before the icon and callback steps, so LateUpdate may already dequeue the
			// next request during the frame yielded below.
			processing = false;
			
			yield return null;

			// Includes inactive children; each icon with a pending acquire status moves on,
			// passing true only for UPGRADE.
			foreach(Icon icon in Singleton<PanelTimeMachine>.Instance.GetComponentsInChildren<Icon>(true))
			{	
				if(icon != null && icon.acquireStatus != Icon.AcquireNextStatus.NONE)
				{
					icon.ActivateNextIcon(icon.acquireStatus == Icon.AcquireNextStatus.UPGRADE);
				}
			}

			if(onComplete != null)
			{
				onComplete(def.persistent);
			}

			// Persistent runs end by queueing the common mission instruction when the user has new
			// missions.
			if (def.persistent) 
			{
				CommonMissionInstructions();
			}
		}

		/// <summary>
		/// With lockGameUIButtons set, every GameUIElement behaviour whose enum name starts with
		/// "BTN_" is locked; the locks remain until Cleanup or UnlockGameUIElement releases them.
		/// </summary>
		private void Prepare(IInstructionsProvider def)
		{
		    if(def.lockGameUIButtons)
		    {
				foreach(GameUIElement.Behaviour b in Enum.GetValues(typeof(GameUIElement.Behaviour)).Cast<GameUIElement.Behaviour>())
				{
					if(b.ToString().StartsWith("BTN_"))
						LockGameUIElement(b);
				}
			}
		}
        
		public void ActionSenderLocker( bool isLock )
		{
            if(isLock) m_lockerControllers.Lock(ActionSender.Instance);
            else m_lockerControllers.Unlock(ActionSender.Instance);
		}

		/// <summary>
		/// The construct button is refreshed after UnlockAll so it reflects the features that were
		/// just released.
		/// </summary>
		private void Cleanup()
		{
			//unlock all
			m_lockerControllers.UnlockAll();
			GameUI.Instance.ConstructButton.Refresh();
            spotlight.Clear();
		}

		public void LockGridInput()
		{
			m_lockerControllers.Lock( GridInput.Instance );
		}

		public void UnlockGridInput()
		{
			m_lockerControllers.Unlock( GridInput.Instance );
		}

		public void LockGameUI()
		{
			m_lockerControllers.Lock(GameUI.Instance);
		}

		public void UnlockGameUI()
		{
			m_lockerControllers.Unlock(GameUI.Instance);
		}

		public void LockGameUIElement(GameUIElement.Behaviour behaviour)
		{
			m_lockerControllers.Lock(GameUI.Instance.GetVisibilityController(behaviour));
		}

		public void UnlockGameUIElement(GameUIElement.Behaviour behaviour)
		{
			m_lockerControllers.Unlock(GameUI.Instance.GetVisibilityController(behaviour));
		}

		/// <summary>
		/// Locks the one feature whatever its automatic-lock rule, then refreshes the construct
		/// button.
		/// </summary>
		public void LockFeature(Models.FeatureType type)
		{
			m_lockerControllers.Lock(GridFacade.Instance.features[type]);
			GameUI.Instance.ConstructButton.Refresh();
		}

		/// <summary>
		/// Only features for which ShouldLockAutomatically is true are touched; UnlockAllFeature
		/// uses the same filter, so a feature locked through LockFeature outside that set stays
		/// locked.
		/// </summary>
		public void LockAllFeature()
		{
			foreach (Models.FeatureType key in Enum.GetValues(typeof(Models.FeatureType)))
			{
				if(LockRuleExtensions.ShouldLockAutomatically(key) == false)
					continue;

				m_lockerControllers.Lock(GridFacade.Instance.features[key]);
			}
			GameUI.Instance.ConstructButton.Refresh();
		}


		
		public void UnlockFeature(Models.FeatureType type)
		{
			m_lockerControllers.Unlock(GridFacade.Instance.features[type]);
			GameUI.Instance.ConstructButton.Refresh();
		}
		
		public void UnlockAllFeature()
		{
			foreach (Models.FeatureType key in Enum.GetValues(typeof(Models.FeatureType)))
			{
				if(LockRuleExtensions.ShouldLockAutomatically(key) == false)
					continue;

				m_lockerControllers.Unlock(GridFacade.Instance.features[key]);
				GameUI.Instance.ConstructButton.Refresh();
			}
			GameUI.Instance.ConstructButton.Refresh();
		}

		/// <summary>
		/// Clears the slot first, chooses a resource name from the presenter and, for SECRETARY,
		/// the user's company, then loads it asynchronously from the TalkCharacters resources
		/// folder. If the asset is null nothing is stored and onComplete is not called.
		/// </summary>
		private IEnumerator CreateCharacterImpl(MessagePresenter presenter, int slot, Action<Character> onComplete)
		{
			m_nowLoading = true;
			DestroyCharacter(slot);

			var presenterName = null as string;

			if (presenter == MessagePresenter.SECRETARY)
			{
				if (Models.Session.current.user.company.id == Data.CompanyDef.Zach.id)
				{
					presenterName = "Lucy";
				}
				else
				{
					presenterName = "Elizabeth_test";
				}
			}
			else if (presenter == MessagePresenter.BILLBANKS)
			{
				presenterName = "BB";
			}
			else
			{
				// Any presenter other than SECRETARY and BILLBANKS uses this default resource.
				presenterName = "Talkman";
			}

			var loader = Resources.LoadAsync("TalkCharacters/" + presenterName);

			yield return loader;
			
			if(loader.asset != null)
			{
				var character = ((GameObject)GameObject.Instantiate(loader.asset)).GetComponent<Character>();
				m_characters[slot] = character;
				// Overwrites the shared Animator, so fades target the character created last.
				m_characterPrefab = character.GetComponentInChildren<Animator>();

				if (onComplete != null)
				{
					onComplete(character);
				}
				
				m_nowLoading = false;
			}
		}
		
		public void CreateCharacter(MessagePresenter presenter, int slot, Action<Character> onComplete)
		{
			StartCoroutine(CreateCharacterImpl(presenter, slot, onComplete));
		}
		
		/// <summary>
		/// Returns null for a slot that holds no character.
		/// </summary>
		public Character GetCharacter(int slot)
		{
			return !m_characters.ContainsKey(slot) ? null : m_characters[slot];
		}

		public void CharacterAnimate (bool isFadeIn)
		{
			if (!isFadeIn) m_characterPrefab.Play ("FadeOutPenny");
			else m_characterPrefab.Play ("FadeInPenny");
		}

		public void CharacterAnimateRight (bool isFadeIn)
		{
			if (!isFadeIn) m_characterPrefab.Play ("FadeOutRightPenny");
			else m_characterPrefab.Play ("FadeInRightPenny");
		}

		/// <summary>
		/// The slot must exist or the indexer in DestroyCharacterDelay throws; the slot is emptied
		/// at once and the object is destroyed two seconds later, after the fade.
		/// </summary>
		public void FadeoutDestroyAnimate (int slot)
		{
			m_characterPrefab.Play ("FadeOutPenny");

			StartCoroutine(DestroyCharacterDelay(slot));
		}

		
		public void FadeoutDestroyAllAnimate()
		{
			if(m_characterPrefab != null) {
				m_characterPrefab.Play ("FadeOutPenny");
			}
			StartCoroutine(DestroyAllCharacterDelay());
		}	

		/// <summary>
		/// The map entry is removed before waiting, so a new character created in this slot during
		/// the delay is not destroyed by this coroutine.
		/// </summary>
		private IEnumerator DestroyCharacterDelay(int slot)
		{
			GameObject gObj = m_characters[slot].gameObject;
			m_characters.Remove(slot);

			yield return new WaitForSeconds (2.0f);

			if (gObj) GameObject.Destroy(gObj);
		}

		/// <summary>
		/// The objects are copied and the map cleared at once, so characters created during the
		/// two-second wait survive.
		/// </summary>
		private IEnumerator DestroyAllCharacterDelay()
		{
			List<GameObject> destroyList = new List<GameObject>();

			foreach(KeyValuePair<int, Character> kvp in m_characters)
			{
				destroyList.Add(kvp.Value.gameObject);
			}

			m_characters.Clear();

			yield return new WaitForSeconds (2.0f);

			if (destroyList.Count > 0) {
				foreach(GameObject gObj in destroyList) {
					GameObject.Destroy(gObj);
				}
			}
		}
		
		/// <summary>
		/// Destroys immediately with no fade; a missing slot is ignored.
		/// </summary>
		public void DestroyCharacter(int slot)
		{
			if(m_characters.ContainsKey(slot))
			{
				if(m_characters[slot] != null)
				{
					GameObject.Destroy(m_characters[slot].gameObject);
				}
				
				m_characters.Remove(slot);
			}
		}

		public void StopFastforward(float stopTime, Models.Buildings buildings)
		{
			StartCoroutine (StopFastforwardPeople(stopTime, buildings));
		}

		/// <summary>
		/// Waits the given number of seconds, then asks the current grid user to stop
		/// fast-forwarding those buildings.
		/// </summary>
		private IEnumerator StopFastforwardPeople(float time, Models.Buildings buils)
		{
			yield return new WaitForSeconds(time);

			GridFacade.Instance.currentUser.StopFastForward(buils);
		}
		
		/// <summary>
		/// Replaces any previous panel with a new one parented under the overlay camera and
		/// anchored to it; msg is a language-pack id, looked up and then variable-expanded before
		/// display.
		/// </summary>
		public void Say(MessagePresenter presenter, string msg, bool dontWait, bool isRight, int slot, bool isSpeak, float weight)
		{
			if(m_talker)
			{
				GameObject.Destroy(m_talker.gameObject);
			}
			
			m_talker = (PanelTutorialMessage)GameObject.Instantiate(m_tutorialMessagePanel);
			m_talker.transform.parent = UICamera.Instance.OverlayCamera.transform;
			m_talker.transform.position = new Vector3(34f, -10011.55f, 0);
			m_talker.GetComponentInChildren<tk2dCameraAnchor>().AnchorCamera = UICamera.Instance.OverlayCamera.camera;
			m_talker.isRight = isRight;
            m_talker.dontWait = dontWait;
			m_talker.Say(presenter, Models.VariableExpander.defaultExpander.Expand(m_currentLangPack.Get(msg)), this, slot, isSpeak, weight);

            removeFirstTalker();
            talkerAnimationStart();
		}

        /// <summary>
        /// Returns false when no panel exists; otherwise the panel decides whether a skip happened.
        /// </summary>
        public bool SaySkip()
        {
            if (m_talker == null) return false;
            return m_talker.SaySkip();
        }

		public void ShutUp()
		{
			if(m_talker)
			{
				GameObject.Destroy(m_talker.gameObject);
			}
		}

		public void GrayOutAnimation ()
		{
			// Expects a child named "bg" carrying an Animator.
			transform.FindChild ("bg").GetComponent<Animator> ().Play ("GrayOut");
		}

		//Panel
		public void ShowPanel(string panelName)
		{
            // Keeps only the panel shown last.
            m_housePanel = PanelManager.Instance.Show<Panel>(panelName);
        }

		/// <summary>
		/// Names with no registered panel are ignored.
		/// </summary>
		public void HidePanel (string panelName)
		{
			Panel panel = PanelManager.Instance.GetPanel(panelName);

			if(panel != null) {
				panel.Hide ();
			}
		}

		/// <summary>
		/// Draws a coloured range on the grid; ClearFieldRange removes every range drawn so far.
		/// </summary>
		public void GenerateFieldRange(Vector2 pos, Color color, Vector2 shape)
		{
			// Each range is tracked so ClearFieldRange can destroy it later.
			var range = GridFacade.Instance.CreateFieldRange(pos, shape);
			range.color = color;
			m_fieldRanges.Add(range);
		}

		public void ClearFieldRange()
		{
			m_fieldRanges.Clear(x => GameObject.Destroy(x.gameObject));
		}


        /// <summary>
        /// Matching runs immediately so a receipter already registered can claim the new arrow in
        /// the same call.
        /// </summary>
        public void GenerateArrow(Defs.ArrowInstruction inst)
        {
            var arrow = GameObject.Instantiate(m_arrowPrefab) as TutorialArrow;
            arrow.Setup(inst);
            
            m_arrows.Add(arrow);

			TryMatch();
        }

		/// <summary>
		/// Each show overwrites the stored reference, so a hide destroys only the latest finger.
		/// </summary>
		public void ShowFinger(bool isShow)
		{
			if(isShow)
			{
				m_tempHand = GameObject.Instantiate( m_FingerPrefab ) as GameObject;
			}
			else
			{
				GameObject.Destroy(m_tempHand);
			}
		}

        public void Unreceipt(TutorialArrow arrow)
        {
        }

        public void ClearArrow()
        {
            m_arrows.Clear( x => GameObject.Destroy(x.gameObject ) );
        }

        /// <summary>
        /// Matching is deferred to LateUpdate through the flag.
        /// </summary>
        public void Register(TutorialArrowReceipter receipter)
        {
            m_receipters.Add(receipter);
			m_needTryMatch = true;
        }
		
		public void Unregister(TutorialArrowReceipter receipter)
		{
			m_receipters.Remove(receipter);
			m_needTryMatch = true;
		}

        /// <summary>
        /// Also called directly from ExecuteTutorial; it runs any pending arrow matching, then
        /// starts at most one queued request.
        /// </summary>
        private void LateUpdate()
        {
			if(m_needTryMatch)
			{
				TryMatch();
				m_needTryMatch = false;
			}

            // A new run starts only when no run is processing, ActionSender is not working and the
            // queue is non-empty.
            if(!processing && !ActionSender.Instance.isWorking && m_queueInstruction.Any())
            {
                var todo = m_queueInstruction.Dequeue();
                processing = true;

             	StartCoroutine(_ExecuteTutorial(todo.m_instructions, todo.m_onStart, todo.m_onComplete));
            }
        }
		
		public void Purge()
		{
			m_queueInstruction.Clear();
		}

        /// <summary>
        /// The oldest talker is dropped only when more than one exists, so at least one remains.
        /// </summary>
        public void removeFirstTalker()
        {
            if (m_talkers.Count <= 1) return;

            m_talkers.RemoveAt(0);
        }

        public void talkerAnimationStart()
        {
        }

		/// <summary>
		/// Goes through the normal queue, so it runs after any requests already waiting.
		/// </summary>
		private void CommonMissionInstructions()
		{
			if(Models.Session.current != null && Models.Session.current.user.missions.newMissionsList.Any())
			{
				var ins = Instructions.Get("COMMON_MISSION_CREATE_INSTRUCTION");
				ExecuteInstruction(ins);
			}
		}

		/// <summary>
		/// Each unreceipted arrow is offered to receipters in registration order and the first
		/// match takes it. For example, with arrow B unreceipted and receipters R1 and R2 both
		/// matching, only R1 receives B.
		/// </summary>
		private void TryMatch()
		{
			foreach(var arrow in m_arrows)
			{
				if(arrow.receipted)
					continue;

				foreach(var receipter in m_receipters)
				{
					if(receipter.Match(arrow.inst))
					{
						receipter.Receipt(arrow);
						break;
					}
				}
			}
		}

		#region TUTORIAL_EVENT

		public void AddEvent( TutorialEventType e )
		{
			m_tutorialEvents.Enqueue( e );
		}

		public bool HasEvent 
		{
			get { return m_tutorialEvents.Count > 0 ; }
		}

		/// <summary>
		/// Returns null when empty, so callers can poll without checking HasEvent first.
		/// </summary>
		public TutorialEventType? GetEvent()
		{
			if ( m_tutorialEvents.Count > 0 )
			{
				return m_tutorialEvents.Dequeue();
			}

			return null;
		}

		#endregion
		
		#region TUTORIAL SCENE CONTROL

		/// <summary>
		/// False when no scene is set; scenes are compared by id, so distinct instances with the
		/// same id count as current.
		/// </summary>
		public bool IsCurrentScene(Models.Defs.SceneDef def)
		{
			if ( currentScene != null && currentScene.id == def.id)
			{
				return true;
			}
			
			return false;
		}

		#endregion

    }
}
