/*
 * Defines the scripted tutorial steps: camera moves and shakes, talking characters, effects,
 * fades, road building, event panels and feature locks. Each class maps one
 * TutorialInstructionType and fills its fields from serialized data under the keys given in
 * SerializableField. Execute starts the step's effect at once, mostly through singletons such as
 * GridCamera, GridFacade and Session or through the TutorialController it is passed. Classes that
 * override Wait return a coroutine that holds until the effect ends. Some Wait bodies read state
 * that Execute sets, so Execute has to run first on the same instance.
 */
namespace President.Tutorial.Defs
{
    using System.Linq;
    using Grid;
    using Models;
    using Models.Defs;
    using TalkChara;
    using Tweening;
    using UnityEngine;

    /// <summary>
    /// Moves the camera to fixed grid coordinates and zooms, both over the same duration.
    /// </summary>
    [Describe("カメラ/動かす")]
    [SubClass(TutorialInstructionType.CAMERA_MOVE)]
    public class CameraMoveInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        float m_x;
        [SerializableField("y")]
        float m_y;
        [SerializableField("zoom")]
        float m_zoom;
        [SerializableField("duration")]
        float m_duration;
        [SerializableField("dontWait")]
        bool m_dontWait;

        public CameraMoveInstruction() {}

        /// <summary>
        /// The move and the zoom start together and share m_duration, so they finish at the same
        /// moment; only the move is eased with easeInOutQuad.
        /// </summary>
        public override void Execute(TutorialController controller)
        {
            var camera = SingletonBehaviour<GridCamera>.Instance;
            camera.MoveToGrid(new Vector2(m_x, m_y), m_duration, Methods.easeInOutQuad);
            camera.ZoomTo(m_zoom, m_duration);
        }

        /// <summary>
        /// Yields one frame at a time until m_duration seconds of game time have passed since the
        /// first call. With a duration of 1.0 and Time.time at 5.0, it returns once Time.time
        /// reaches 6.0. A duration of 0 or less yields nothing, and dontWait skips the wait while
        /// the camera keeps moving.
        /// </summary>
        public override System.Collections.IEnumerator Wait()
        {
            if(!m_dontWait) {
                var startTime = UnityEngine.Time.time;
                while (UnityEngine.Time.time - startTime < m_duration)
                    yield return 0;
            }
        }
    }

    /// <summary>
    /// Like CameraMoveInstruction, but the target is the first building that the matcher accepts,
    /// shifted by an integer grid offset.
    /// </summary>
    [SubClass(TutorialInstructionType.CAMERA_MOVE_BUILDING)]
    [Describe("カメラ/建物に動かす")]
    public class CameraMoveBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        [SerializableField("zoom")]
        float m_zoom;
        [SerializableField("duration")]
        float m_duration;
        [SerializableField("dontWait")]
        bool m_dontWait;
        [SerializableField("offsetX")]
        int m_x;
        [SerializableField("offsetY")]
        int m_y;
        /// <summary>
        /// Set by Execute when no building matched, so that Wait does not hold for a camera move
        /// that never started. Nothing in this class resets it.
        /// </summary>
        bool m_notMatch;
        
        public CameraMoveBuildingInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // Takes the first match in the facade's building order, so when several buildings
            // match, that order decides which one the camera targets.
            var building = SingletonBehaviour<GridFacade>.Instance.buildings.FirstOrDefault(x => m_matcher.Match(x.buildingModel));
            if (building != null) {
                var camera = SingletonBehaviour<GridCamera>.Instance;
                // The offset is added to the building's grid position. A building at (10, 4) with
                // offset (1, -2) sends the camera to (11, 2).
                camera.MoveToGrid(new Vector2(building.X+m_x, building.Y+m_y), m_duration, Methods.easeInOutQuad);
                camera.ZoomTo(m_zoom, m_duration);
            } else {
                m_notMatch = true;
            }
        }

        public override System.Collections.IEnumerator Wait()
        {
            // Waits only when waiting is wanted and a camera move actually began.
            if(!m_dontWait && !m_notMatch) {
                var startTime = UnityEngine.Time.time;
                while (UnityEngine.Time.time - startTime < m_duration)
                    yield return 0;
            }
        }
    }

    /// <summary>
    /// Same flow as CameraMoveBuildingInstruction, but the building is chosen by whether its model
    /// has any skill of the given passive type.
    /// </summary>
    [Describe("カメラ/特定のスキルを持つ建物に動かす")]
    [SubClass(TutorialInstructionType.CAMERA_MOVE_SKILL_BUILDING)]
    public class CameraMoveSkillBuildingInstruction : TutorialInstruction
    {
        [SerializableField("skilltype")]
        PassiveSkillType m_type;
        [SerializableField("zoom")]
        float m_zoom;
        [SerializableField("duration")]
        float m_duration;
        [SerializableField("dontWait")]
        bool m_dontWait;
        [SerializableField("offsetX")]
        int m_x;
        [SerializableField("offsetY")]
        int m_y;
        /// <summary>
        /// Set when no building has the skill, which makes Wait return at once.
        /// </summary>
        bool m_notMatch;
        
        public CameraMoveSkillBuildingInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // Takes the first building in facade order whose model reports the skill; the offsets
            // are then applied the same way as in CameraMoveBuildingInstruction.
            var building = SingletonBehaviour<GridFacade>.Instance.buildings.FirstOrDefault(x => x.buildingModel.HasAnySkill(m_type));
            if (building != null) {
                var camera = SingletonBehaviour<GridCamera>.Instance;
                camera.MoveToGrid(new Vector2(building.X+m_x, building.Y+m_y), m_duration, Methods.easeInOutQuad);
                camera.ZoomTo(m_zoom, m_duration);
            } else {
                m_notMatch = true;
            }
        }

        public override System.Collections.IEnumerator Wait()
        {
            if(!m_dontWait && !m_notMatch) {
                var startTime = UnityEngine.Time.time;
                while (UnityEngine.Time.time - startTime < m_duration)
                    yield return 0;
            }
        }
    }
    
    /// <summary>
    /// Selects one grid square through GridInput, as if the player had chosen it.
    /// </summary>
    [Describe("入力/フィールド選択")]
    [SubClass(TutorialInstructionType.INPUT_SELECT_FIELD)]
    public class GridInputSelectFieldInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        int m_x;
        [SerializableField("y")]
        int m_y;
        
        public GridInputSelectFieldInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // global:: reaches the top-level Grid type, because the bare name Grid also refers to
            // the namespace imported above.
            SingletonBehaviour<GridInput>.Instance.SelectField(new global::Grid(m_x, m_y));
        }
    }

    /// <summary>
    /// Shakes the camera for m_time seconds at strength power, with no wait.
    /// </summary>
    [Describe("カメラ/ゆらす")]
    [SubClass(TutorialInstructionType.CAMERA_SHAKE)]
    public class CameraShakeInstruction : TutorialInstruction
    {
        /// <summary>
        /// Start at 0.5 seconds and power 1.0.
        /// </summary>
        [SerializableField("time")]
        float m_time = 0.5f;
        [SerializableField("power")]
        float power = 1.0f;

        public CameraShakeInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var camera = SingletonBehaviour<GridCamera>.Instance;
            camera.ShakeRandom(m_time , power);
        }
    }

    /// <summary>
    /// Turns the back-building view on, marks the UI view model dirty and closes minor UI panels.
    /// </summary>
    [Describe("カメラ/ビューモードON")]
    [SubClass(TutorialInstructionType.VIEW_MODE_ON)]
    public class ViewModeOnInstruction : TutorialInstruction
    {
        public ViewModeOnInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var backBuildingViewManager = SingletonBehaviour<BackBuildingViewManager>.Instance; 
            backBuildingViewManager.isActive = true;
            GameUI.Instance.viewModel.SetDirty();
            GameUI.Instance.viewModel.CloseMinorUI();
        }
    }

    /// <summary>
    /// Mirror of ViewModeOnInstruction; it sets the view manager inactive and then refreshes and
    /// closes the same UI.
    /// </summary>
    [Describe("カメラ/ビューモードOFF")]
    [SubClass(TutorialInstructionType.VIEW_MODE_OFF)]
    public class ViewModeOffInstruction : TutorialInstruction
    {
        public ViewModeOffInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var backBuildingViewManager = SingletonBehaviour<BackBuildingViewManager>.Instance; 
            backBuildingViewManager.isActive = false;
            GameUI.Instance.viewModel.SetDirty();
            GameUI.Instance.viewModel.CloseMinorUI();
        }
    }

    /// <summary>
    /// Creates a talking character in a controller slot, places it and plays its slide-in animation
    /// on the side chosen by isRight.
    /// </summary>
    [SubClass(TutorialInstructionType.CREATE_CHARACTER)]
    [Describe("キャラ/作成する")]
    public class CreateCharacterInstruction : TutorialInstruction
    {
        [SerializableField("character")]
        MessagePresenter m_character;
        [SerializableField("slot")]
        int m_slot;
        [SerializableField("x")]
        float m_x;
        [SerializableField("y")]
        float m_y;

        [Optional()]
        [SerializableField("body")]
        string m_body;

        [SerializableField("face")]
        [Optional()]
        string m_face;

        [SerializableField("isRight")]
        [Optional()]
        bool m_isRight;

        public CreateCharacterInstruction() {}

        /// <summary>
        /// Lets the fade-in steps below build a character in code; body defaults to null, so no
        /// body motion is played.
        /// </summary>
        public CreateCharacterInstruction(MessagePresenter character, int slot, float x, float y, bool isRight, string body = null)
        {
            m_character = character;
            m_slot = slot;
            m_x = x;
            m_y = y;
            m_isRight = isRight;
            m_body = body;
        }

        public override void Execute(TutorialController controller)
        {
            // The setup runs in the callback that receives the created character, so direction and
            // position are set on that instance before the side animation starts.
            controller.CreateCharacter(m_character, m_slot, (chara)=>{
                chara.SetDirection(m_isRight);
                chara.SetPosition(new Vector2(m_x, m_y));
                // An empty or null body leaves the animator in whatever state it already has.
                if(!string.IsNullOrEmpty(m_body))
                    chara.motionAnimator.Play(m_body);
                if(m_isRight) {
                    controller.CharacterAnimateRight(true);
                } else {
                    controller.CharacterAnimate(true);
                }
            });
        }
    }

    /// <summary>
    /// Cross-fades the body state of a slotted character and sets its face on the "Expression"
    /// animator layer.
    /// </summary>
    [SubClass(TutorialInstructionType.SET_CHARACTER_MOTION)]
    [Describe("キャラ/モーションを設定する")]
    public class SetCharacterMotionInstruction : TutorialInstruction
    {


        const string DEFAULT_BODY_STATE = "Default";
        const string DEFAULT_FACE_STATE = "EX_Default";

        /// <summary>
        /// When omitted, the int default of 0 targets slot 0.
        /// </summary>
        [Optional()]
        [SerializableField("slot")]
        int m_slot;

        [SerializableField("body", "体のステート名")]
        string m_body = DEFAULT_BODY_STATE;

        [SerializableField("face", "顔のステート名")]
        [Optional()]
        string m_face = DEFAULT_FACE_STATE;

        [SerializableField("duration", "クロスフェード秒数")]
        [Optional()]
        float m_duration = 0.2f;

        [Optional()]
        [SerializableField("dontSyncMessage", "後続するメッセージに顔を同期しない")]
        bool m_dontSyncMessage;

        public SetCharacterMotionInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // Only an empty string is swapped for the default state names; a null value passes
            // through unchanged.
            if(m_body == string.Empty)
                m_body = DEFAULT_BODY_STATE;
            if(m_face == string.Empty)
                m_face = DEFAULT_FACE_STATE;

            var character = controller.GetCharacter(m_slot);
            // The cross-fade time is the literal 0.2 seconds, so m_duration has no effect here.
            character.motionAnimator.CrossFade(m_body, 0.2f);
            // The layer index is nullable. If the character's animator has no "Expression" layer,
            // the face step is skipped and only the body changes.
            var layerIndex = character.GetAnimationLayerIndex("Expression");
            if(layerIndex.HasValue) {
                character.motionAnimator.Play(m_face, layerIndex.Value);
            }

        }
    }

    /// <summary>
    /// Removes the character in the given slot through the controller at once, with no animation.
    /// </summary>
    [SubClass(TutorialInstructionType.DESTROY_CHARACTER)]
    [Describe("キャラ/削除する")]
    public class DestroyCharacterInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        int m_slot;

        public DestroyCharacterInstruction() {}

        public override void Execute(TutorialController controller)
        {
            controller.DestroyCharacter(m_slot);
        }
    }

    /// <summary>
    /// Plays the slide-out animation for the right-hand or left-hand character without destroying
    /// it.
    /// </summary>
    [Describe("キャラ/フェードアウトさせる(チュートリアル専用)")]
    [SubClass(TutorialInstructionType.FADEOUT_PENNY)]
    public class FadeOutPennyInstruction : TutorialInstruction
    {
        [Optional()]
        [SerializableField("isRight")]
        bool m_isRight;

        public FadeOutPennyInstruction() {}

        public override void Execute(TutorialController controller)
        {
            if(m_isRight) {
                controller.CharacterAnimateRight(false);
            } else {
                controller.CharacterAnimate(false);
            }
        }
    }

    /// <summary>
    /// Leaves the fade-out and removal of the slotted character to the controller's
    /// FadeoutDestroyAnimate.
    /// </summary>
    [Describe("キャラ/フェードアウトさせ削除する(チュートリアル専用)")]
    [SubClass(TutorialInstructionType.FADEOUT_DESTROY_PENNY)]
    public class FadeOutDestroyInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        int m_slot;

        public FadeOutDestroyInstruction() {}

        public override void Execute(TutorialController controller)
        {
            controller.FadeoutDestroyAnimate(m_slot);
        }
    }

    /// <summary>
    /// Fades a character in by building a CreateCharacterInstruction for slot 0 and running it at
    /// once.
    /// </summary>
    [SubClass(TutorialInstructionType.FADEIN_PENNY)]
    [Describe("キャラ/フェードインさせる(チュートリアル専用)")]
    public class FadeInPennyInstruction : TutorialInstruction
    {
        [Optional()]
        [SerializableField("isRight")]
        bool m_isRight;

        [Optional()]
        [SerializableField("character")]
        MessagePresenter m_character;

        public FadeInPennyInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // The right-hand side uses x 0.85 and the left-hand side uses x -1.25, both with y -1.
            // isRight is passed on, which also picks the matching slide-in animation.
            if(m_isRight) {
                new CreateCharacterInstruction(
                    m_character, 0, 0.85f, -1, m_isRight
                ).Execute(controller);
            } else {
                new CreateCharacterInstruction(
                    m_character, 0, -1.25f, -1, m_isRight
                ).Execute(controller);
            }
        }
    }

    /// <summary>
    /// Fixed form of the fade-in for MessagePresenter.TALKMAN: slot 0 on the left side at (-0.7,
    /// -1).
    /// </summary>
    [SubClass(TutorialInstructionType.FADEIN_TALKMAN)]
    [Describe("廃止予定/トークマンをフェードインさせる(チュートリアル専用)")]
    public class FadeInTalkmanInstruction : TutorialInstruction
    {
        public FadeInTalkmanInstruction() {}

        public override void Execute(TutorialController controller)
        {
            new CreateCharacterInstruction(
                MessagePresenter.TALKMAN, 0, -0.7f, -1, false
            ).Execute(controller);
        }
    }
    
    /// <summary>
    /// Sends a coin UI effect from the slotted character's transform.
    /// </summary>
    [Describe("キャラ/コインエフェクトを出す")]
    [SubClass(TutorialInstructionType.SHOW_COIN_EFFECT)]
    public class ShowCoinEffectInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        int m_slot;
        [SerializableField("count")]
        int m_count;
        [SerializableField("x")]
        int m_x;
        [SerializableField("y")]
        int m_y;

        public ShowCoinEffectInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // GetCharacter runs when the step runs, so the slot must already hold a character from
            // an earlier create step.
            var character = controller.GetCharacter(m_slot);
            // The integer x and y become the vector argument with z set to 0.
            Singleton<ExpStarController>.Instance.AddCoinUIStar(
                character.transform, m_count, new Vector3(m_x, m_y, 0)
            );
        }
    }
    
    /// <summary>
    /// Same flow as the coin effect, calling AddBattlePointUIStar instead.
    /// </summary>
    [Describe("キャラ/BPエフェクトを出す")]
    [SubClass(TutorialInstructionType.SHOW_BP_EFFECT)]
    public class ShowBattlePointEffectInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        int m_slot;
        [SerializableField("count")]
        int m_count;
        [SerializableField("x")]
        int m_x;
        [SerializableField("y")]
        int m_y;

        public ShowBattlePointEffectInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var character = controller.GetCharacter(m_slot);
            Singleton<ExpStarController>.Instance.AddBattlePointUIStar(
                character.transform, m_count, new Vector3(m_x, m_y, 0)
            );
        }
    }
    
    /// <summary>
    /// Same flow as the coin effect, but with no position vector, only the transform and the count.
    /// </summary>
    [SubClass(TutorialInstructionType.SHOW_GOLD_EFFECT)]
    [Describe("キャラ/Goldエフェクトを出す")]
    public class ShowGoldPointEffectInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        int m_slot;
        [SerializableField("count")]
        int m_count;

        public ShowGoldPointEffectInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var character = controller.GetCharacter(m_slot);
            Singleton<ExpStarController>.Instance.AddGoldUIStar(
                character.transform, m_count
            );
        }
    }

    /// <summary>
    /// Counts buildings that the matcher accepts and whose model is available. When the count is
    /// below m_count, it invokes the inherited suspend delegate if one is set.
    /// </summary>
    [SubClass(TutorialInstructionType.CHECK_BUILDING)]
    [Describe("建物/特定の建物が建っていなければCompleteせずにSceneを終了")]
    public class CheckBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        [SerializableField("count")]
        int m_count;
        
        public CheckBuildingInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // Unavailable buildings are left out of the count. With m_count 2 and one available
            // match, 1 < 2 leads to suspend.
            var count = facade.buildings.Count(x => m_matcher.Match(x.buildingModel) && x.buildingModel.available);
            if(count < m_count) {
                if(suspend != null)
                    suspend();
            }
        }
    }

    [SubClass(TutorialInstructionType.CONNECT_NEAREST_ROAD)]
    [Describe("廃止予定/近隣の道路に繋げる")]
    public partial class ConnectNearestRoadInstruction : TutorialInstruction
    {
        /// <summary>
        /// Users are resolved by id through Session.current when the coroutine runs, not when the
        /// step is loaded.
        /// </summary>
        [SerializableField("from")]
        Models.Users.Ref m_from;
        [SerializableField("to")]
        Models.Users.Ref m_to;
        /// <summary>
        /// Holds the running Process coroutine so that Wait can yield on it.
        /// </summary>
        Coroutine m_current;

        public ConnectNearestRoadInstruction() {}

        public override void Execute(TutorialController controller)
        {
            // The work runs as a coroutine on the controller's MonoBehaviour, because it spreads
            // one building action over each frame.
            m_current = controller.StartCoroutine(Process(controller));
        }

        public override System.Collections.IEnumerator Wait()
        {
            // Yielding a Coroutine resumes only after Process finishes, so the tutorial holds
            // until the road stops growing.
            yield return m_current;
        }

        /// <summary>
        /// Lays coin roads for the 'from' user, one a frame, from its road nearest to a road of the
        /// 'to' user straight toward that road (along x first, then along y), until the two meet
        /// or a square cannot be built on.
        /// </summary>
        System.Collections.IEnumerator Process(TutorialController controller)
        {
            var session = Session.current;
            var fromUser = session.RetrieveUser(m_from.id);
            var toUser = session.RetrieveUser(m_to.id);
            // Uses the first store entry that builds a road for a coin price; its shape is used
            // for the placement check and it is passed to each build action.
            var store = Def<StoreBuildingDef>.GetAll().FirstOrDefault(x => x.building.IsRoad() && x.GetRawPrice().isCoinPrice);
            // Tries every pair of a 'from' road and a 'to' road and keeps the pair with the
            // smallest squared distance. The cost grows with the product of the two road counts.
            var nearest = (from a in session.buildings.roadsCounter[fromUser]
                           from b in session.buildings.roadsCounter[toUser]
                           orderby (a.pos - b.pos).sqrMagnitude
                           select new { start = a.pos, goal = b.pos }).FirstOrDefault();
            // Ends at once if there is no road store entry, or if either user has no roads so no
            // pair exists.
            if (store == null || nearest == null)
            {
                yield break;
            }
            var pos = nearest.start;
            while (true)
            {
                // Each step moves one square along x until x matches the goal, then along y. From
                // (2,3) to (5,1) it builds at (3,3), (4,3), (5,3) and (5,2), then stops on
                // reaching (5,1).
                pos += (pos.x != nearest.goal.x) ? new Vector2(Mathf.Sign(nearest.goal.x - pos.x), 0) : new Vector2(0, Mathf.Sign(nearest.goal.y - pos.y));
                // The goal square already holds a road, so the loop stops before building there.
                // It also stops at the first square the 'from' user cannot place on, which leaves
                // a partial road.
                if (pos == nearest.goal || !session.IsPlacable(fromUser, new RectArea(pos, store.building.shape), Enumerable.Empty<IBuildingModel>()))
                {
                    yield break;
                }
                // Builds through the user-action path with PriceModel.Empty, so each square costs
                // nothing.
                UserActionExecutions.Execute(fromUser, new StartBuildingAction(PriceModel.Empty, store, (int)pos.x, (int)pos.y, false, true));
                yield return null;
            }
        }
    }

    /// <summary>
    /// Asks the session for the actions that opening an event panel of the given type produces for
    /// the target user, then executes them.
    /// </summary>
    [SubClass(TutorialInstructionType.INVOKE_EVENT_PANEL)]
    [Describe("イベントパネル/指定して起動")]
    public class InvokeEventPanelInstruction : TutorialInstruction
    {
        [SerializableField("userId", "ターゲットユーザ")]
        Models.Users.Ref m_user;
        [SerializableField("panelType", "イベントパネルのタイプ")]
        EventPanelType m_type;

        public InvokeEventPanelInstruction() {}

        public override void Execute(TutorialController controller)
        {
            var identity = Session.current;
            var user = identity.RetrieveUser(m_user.id);
            // The actions are computed for the referenced user but executed as the session's own
            // user, identity.user.
            foreach (var action in identity.InvokeEventPanel(user, m_type)) {
                UserActionExecutions.Execute(identity.user, action);
            }
        }
    }

    /// <summary>
    /// All of the work happens in Wait. The tutorial holds until the Fade singleton's In() routine
    /// completes.
    /// </summary>
    [SubClass(TutorialInstructionType.FADE_IN)]
    [Describe("フェード/イン")]
    public class FadeInInstruction : TutorialInstruction
    {
        public FadeInInstruction() {}

        public override void Execute(TutorialController controller)
        {
        }

        public override System.Collections.IEnumerator Wait()
        {
            yield return SingletonBehaviour<Fade>.Instance.In();
        }
    }
    
    /// <summary>
    /// Counterpart of FadeInInstruction, yielding on Fade.Out().
    /// </summary>
    [Describe("フェード/アウト")]
    [SubClass(TutorialInstructionType.FADE_OUT)]
    public class FadeOutInstruction : TutorialInstruction
    {
        public FadeOutInstruction() {}

        public override void Execute(TutorialController controller)
        {
        }

        public override System.Collections.IEnumerator Wait()
        {
            yield return SingletonBehaviour<Fade>.Instance.Out();
        }
    }

    /// <summary>
    /// Shared base that holds the single serialized feature that the lock and unlock steps act on.
    /// </summary>
    public abstract class FeatureInstruction : TutorialInstruction
    {
        [SerializableField("feature")]
        protected FeatureType m_feature;

        protected FeatureInstruction() {}
    }

    /// <summary>
    /// Locks one game feature through the controller.
    /// </summary>
    [SubClass(TutorialInstructionType.LOCK_FEATURE)]
    [Describe("システム/ゲームの機能/ロックする")]
    public class LockFeatureInstruction : FeatureInstruction
    {
        public LockFeatureInstruction() {}

        public override void Execute(TutorialController controller)
        {
            controller.LockFeature(m_feature);
        }
    }

    /// <summary>
    /// Unlocks the same kind of feature that LockFeatureInstruction locks.
    /// </summary>
    [Describe("システム/ゲームの機能/アンロックする")]
    [SubClass(TutorialInstructionType.UNLOCK_FEATURE)]
    public class UnlockFeatureInstruction : FeatureInstruction
    {
        public UnlockFeatureInstruction() {}

        public override void Execute(TutorialController controller)
        {
            controller.UnlockFeature(m_feature);
        }
    }

    /// <summary>
    /// Locks every feature in a single controller call and needs no fields.
    /// </summary>
    [Describe("システム/ゲームの機能/全てロックする")]
    [SubClass(TutorialInstructionType.LOCK_ALL_FEATURE)]
    public class LockAllFeatureInstruction : TutorialInstruction
    {
        public LockAllFeatureInstruction() {}

        public override void Execute(TutorialController controller)
        {
            controller.LockAllFeature();
        }
    }
}
