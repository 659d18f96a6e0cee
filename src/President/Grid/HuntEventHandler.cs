/*
 * Plays the hunt animation on the grid for a HuntingModel. Setup subscribes to the model's events,
 * starts loading a character prefab and creates the mob, and Discard undoes the subscription and
 * destroys the character. Model events start coroutines that zoom the camera onto a grid cell,
 * scale the character in, may walk it along a path, then scale it out. MoveMob and
 * MoveMobForVisitor hold isMoving while they run, and every sequence waits for the character to
 * exist and for isMoving to clear. OnEvent reports APPEAR after the scale-in and DISAPPEAR after
 * the scale-out.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace President.Grid
{
    using President.Models;
    using President.Models.Defs;
    using President.Tweening;
    using SafeInvokeExtensions = Core.SafeInvokeExtensions;

    public class HuntEventHandler : SingletonBehaviour<HuntEventHandler>
    {
        /// <summary>
        /// Kinds sent through OnEvent: AppearCat raises APPEAR and DisappearCat raises DISAPPEAR,
        /// while NONE is never raised here.
        /// </summary>
        public enum EventType
        {
            NONE,
            APPEAR,
            DISAPPEAR,
        }
        /// <summary>
        /// Payload for OnEvent; param defaults to null, and both raises in this class leave it
        /// null.
        /// </summary>
        public class Event
        {
            public HuntEventHandler.EventType type { get; private set; }
            public object param { get; private set; }
            public Event(HuntEventHandler.EventType eventType, object parameter = null)
            {
                this.type = eventType;
                this.param = parameter;
            }
        }

        private HuntingModel hunt = null;
        private AssetRequester m_assetRequester = null;
        /// <summary>
        /// Created once in Setup and reused by every sequence; InitMobForHunt rebinds it to the
        /// character each time the character appears.
        /// </summary>
        private Mob m_mob;
        /// <summary>
        /// Instance of the loaded prefab, or null until the load callback runs; the sequence
        /// coroutines spin on it each frame, and it stays inactive between sequences.
        /// </summary>
        private GameObject m_character = null;
        /// <summary>
        /// Set for the whole run of MoveMob and MoveMobForVisitor; Catch waits on it but never sets
        /// it.
        /// </summary>
        private bool isMoving = false;
        /// <summary>
        /// Gap between the mob's world position and its start cell's world position, measured in
        /// AppearCat; MoveCat adds it to the mob position so the camera keeps the same framing
        /// while the mob walks.
        /// </summary>
        private Vector3 m_cameraOffset;

        public event System.Action<HuntEventHandler.Event> OnEvent;

        private Mob mob { get { return m_mob; } }
        private GridCamera gridCamera { get { return GridCamera.Instance; } }
        /// <summary>
        /// True when the session's self and current user are the same user; this chooses between
        /// the own-city walk and the visitor-only appearance.
        /// </summary>
        private bool isSelfCity
        {
            get
			{
                return UserModelExteisions.IsSameUser(Session.current.self, Session.current.user);
			}
        }

        /// <summary>
        /// A null model leaves all state as it was. The mob is created only when none exists, so
        /// later calls reuse it.
        /// </summary>
        public void Setup(HuntingModel hunting)
        {
            hunt = hunting;
            if(hunt != null)
            {
                hunt.OnEvent += this.HandleOnEvent;

                LoadAsset();

                if (!m_mob)
                {
                    m_mob = MobController.Instance.CreateMobForHunt();
                }
            }
        }

        /// <summary>
        /// Unsubscribes first so that no new sequence starts during teardown. The mob is left in
        /// place.
        /// </summary>
        public void Discard()
        {
            if(hunt != null)
            {
                hunt.OnEvent -= this.HandleOnEvent;
                hunt = null;
            }
            if(m_assetRequester != null)
            {
                m_assetRequester.Dispose();
            }
            if(m_character)
            {
                Destroy(m_character);
                m_character = null;
            }
        }

        /// <summary>
        /// The requester and its callback are built only on the first call; later calls only point
        /// it at the asset again.
        /// </summary>
        private void LoadAsset()
        {
            MobDef def = Def<MobDef>.Get(53);
            AssetLocation asset = AssetLocation.PrefabBundle("MapCharacter", def.fileName);

            if (m_assetRequester == null)
            {
                m_assetRequester = new AssetRequester(0);
                m_assetRequester.OnUpdateHolder += delegate (AssetHolder holder)
                {
                    // Holder updates without an asset are skipped, so m_character stays null and
                    // the sequences keep waiting.
                    if (holder.asset == null)
                        return;

                    // 몹 객체를 제거한 경우 무시한다.
                    if (!this || !this.gameObject)
                        return;

                    // The character is made inactive at once so it stays hidden until AppearCat
                    // turns it on.
                    GameObject go = (GameObject)Instantiate(holder.asset);
                    go.SetActive(false);

                    m_character = go;
                };
            }

            m_assetRequester.asset = asset;
        }

        #region event
        /// <summary>
        /// ACTIVATE walks the mob only in the own city. CHANGE_BUILDING with no target cell plays
        /// Catch for any viewer. Otherwise it walks the mob in the own city or shows the visitor
        /// sequence.
        /// </summary>
        private void HandleOnEvent(HuntingModel.Event evt)
        {
            if (evt.type == HuntingModel.EventType.ACTIVATE)
            {
                if (this.isSelfCity)
                {
                    HuntingModel.MoveParam moving = evt.param as HuntingModel.MoveParam;
                    this.StartCoroutine(this.MoveMob(moving));
                }
            }
            // building 변경
            else if (evt.type == HuntingModel.EventType.CHANGE_BUILDING)
            {
                HuntingModel.MoveParam moving = evt.param as HuntingModel.MoveParam;
                // Only toX is checked: an unset target x alone marks a capture, whatever toY
                // holds.
                if (moving.toX == HuntingModel.MoveParam.nullPosition)
                {
                    // 타겟 도시 침공 이벤트
                    this.StartCoroutine(this.Catch(moving));
                    return;
                }

                // 이동 정보가 있는 경우 call
                if (this.isSelfCity)
                {
                    this.StartCoroutine(this.MoveMob(moving));
                }
                else
                {
                    // 상대에게 정찰 이동 이벤트
                    this.StartCoroutine(this.MoveMobForVisitor(moving));
                }
            }
            // target 도시 침공
            else if (evt.type == HuntingModel.EventType.CAPTURE_TARGET)
            {
            }
        }

        // 상대 도시 침공
        IEnumerator Catch(HuntingModel.MoveParam param)
        {
            // Waits for the character but does not claim isMoving.
            while (this.m_character == null || this.isMoving == true)
                yield return null;

            GridFacade.Instance.StartEventPanelEffect();
            // The current zoom is kept so it can be restored after the close-up.
            var oldZoom = this.gridCamera.zoomValue;

            // 도시 HO 위치로 이동
            this.MoveToStart(param, 0.4f);
            // The zoom to 190 runs over the same 0.4 s as the camera move, so both land together.
            this.gridCamera.ZoomTo(190f, 0.4f, Methods.linear);

            yield return new WaitForSeconds(0.1f);

            yield return StartCoroutine(this.AppearCat(param));

            // Zooms back out over 0.2 s and then holds 1.6 s before the grid returns to normal.
            this.gridCamera.ZoomTo(oldZoom, 0.2f, Methods.linear);
            yield return new WaitForSeconds(1.6f);
            GridFacade.Instance.StartNormal();

            // 도시 침공 애니
            StartCoroutine(this.DisappearCat(param, true));

            // DisappearCat was started without waiting, with finish true, so there is no slide;
            // Catch ends 0.1 s later while the 0.6 s shrink continues.
            yield return new WaitForSeconds(0.1f);
        }

        // 내 도시 출발
        IEnumerator MoveMob(HuntingModel.MoveParam param)
        {
            // Waits until the character is loaded and no other walk is running, then claims the
            // slot.
            while (this.m_character == null || this.isMoving == true)
                yield return null;
            this.isMoving = true;

            GridFacade.Instance.StartEventPanelEffect();

            // With no start cell, a road is picked with UnityUtils.Choose, or the first head
            // building if that gives null. The choice is written back into param so the camera,
            // appearance and walk all share it.
            if (param.fromX == HuntingModel.MoveParam.nullPosition && param.fromY == HuntingModel.MoveParam.nullPosition)
			{
                var road = UnityUtils.Choose(President.Grid.GridFacade.Instance.session.buildings.roads.GetAllRoads());
                if (road == null)
                    road = President.Grid.GridFacade.Instance.session.buildings.GetHead().FirstOrDefault();
                param.fromX = road.x;
                param.fromY = road.y;
			}

            GridFacade.Instance.StartEventPanelEffect();

            var oldZoom = this.gridCamera.zoomValue;

            // HO에 줌 땡겨서 대기 중
            this.MoveToStart(param, 0.4f);
            this.gridCamera.ZoomTo(190f, 0.4f, Methods.linear);

            yield return new WaitForSeconds(0.1f);

            // Runs in order: scale in, a 0.3 s pause, walk until the path finishes, then shrink
            // and slide away.
            yield return StartCoroutine(AppearCat(param));

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(MoveCat(param));

            yield return StartCoroutine(DisappearCat(param, false));            

            this.gridCamera.ZoomTo(oldZoom, 0.2f, Methods.linear);

            yield return new WaitForSeconds(0.2f);

            GridFacade.Instance.StartNormal();

            // Released only at the end, so a walk that is queued meanwhile waits for the full
            // sequence.
            this.isMoving = false;
        }

        // 상대 도시 정찰 이동
        IEnumerator MoveMobForVisitor(HuntingModel.MoveParam param)
        {
            // Visitors see the appearance and disappearance with no walk along the path.
            while (this.m_character == null || this.isMoving == true)
                yield return null;
            this.isMoving = true;

            GridFacade.Instance.StartEventPanelEffect();

            var oldZoom = this.gridCamera.zoomValue;

            this.MoveToStart(param, 0.4f);
            this.gridCamera.ZoomTo(190f, 0.4f, Methods.linear);

            yield return new WaitForSeconds(0.1f);

            yield return StartCoroutine(this.AppearCat(param));

            yield return new WaitForSeconds(0.3f);

            // The shrink is not awaited; 0.2 s later the zoom starts back out while the 0.6 s
            // shrink is still running.
            StartCoroutine(this.DisappearCat(param, false));

            yield return new WaitForSeconds(0.2f);

            this.gridCamera.ZoomTo(oldZoom, 0.2f, Methods.linear);

            yield return new WaitForSeconds(0.2f);

            GridFacade.Instance.StartNormal();

            this.isMoving = false;
        }

        // HO 이동
        private void MoveToStart(HuntingModel.MoveParam param, float duration)
        {
            // The road picked here only aims the camera, and param is not changed; MoveMob has
            // already filled the start cell, so this branch applies to the other sequences.
            var location = new Vector2(param.fromX, param.fromY);
            if (param.fromX == HuntingModel.MoveParam.nullPosition && param.fromY == HuntingModel.MoveParam.nullPosition)
            {
                var road = UnityUtils.Choose(President.Grid.GridFacade.Instance.session.buildings.roads.GetAllRoads());
                location.x = road.x;
                location.y = road.y;
            }
            GridCamera.Instance.MoveToGrid(location, duration, Methods.easeOutQuad);
        }

        // 도둑 등장
        IEnumerator AppearCat(HuntingModel.MoveParam param)
        {
            var def = Def<MobDef>.Get(53);

            // The character is activated before InitMobForHunt binds it to the mob.
            this.m_character.SetActive(true);

            var direction = new Vector2(param.toX, param.toY);
            // With no target cell, as in a capture, the start cell itself serves as the facing
            // target.
            if (param.toX == HuntingModel.MoveParam.nullPosition)
            {
                direction.x = param.fromX;
                direction.y = param.fromY;
            }
            this.mob.InitMobForHunt(this.m_character, def, new Vector2(param.fromX, param.fromY), direction);

            Vector3 localPosition;
            float angle;

            // Sampling the path at distance 0 gives the start position. Speed 0 keeps the mob in
            // place until MoveCat runs.
            this.mob.movement.MovePosition(0.0f, true, out localPosition, out angle);
            this.mob.transform.localPosition = localPosition;
            this.mob.speed = 0.0f;
            this.mob.Roate(180f);

            this.m_cameraOffset = this.mob.transform.position - GridFacade.GridToWorld(new Vector3(param.fromX, param.fromY));

            // The scale goes from 0 to 0.1, peaks at scale/100*6 and then settles at scale/100*3
            // over 0.3 s each; for scale 100, it peaks at 6 and settles at 3.
            this.m_character.transform.localScale = Vector3.zero;
            this.mob.anime.Play("idle2");

            yield return this.Tween(0.1f, def.scale / 100f * 6f, 0.3f, x =>
            {
                this.m_character.transform.localScale = Vector3.one * x;
            }, Methods.easeOutQuad).instruction;

            yield return this.Tween(def.scale / 100f * 6f, def.scale / 100f * 3f, 0.3f, x =>
            {
                this.m_character.transform.localScale = Vector3.one * x;
            }, Methods.easeInQuad).instruction;

            // APPEAR is raised only after both scale tweens have finished, about 0.6 s after
            // activation.
            SafeInvokeExtensions.SafeInvoke(this.OnEvent, new Event(EventType.APPEAR));
        }

        // 도둑 이동
        IEnumerator MoveCat(HuntingModel.MoveParam param)
        {
            Vector3 localPosition;
            float angle;

            // The start angle is re-read so the mob faces along the path before it starts running
            // at speed 300.
            this.mob.movement.MovePosition(0.0f, true, out localPosition, out angle);
            this.mob.speed = 300.0f;
            this.mob.Roate(angle);
            this.mob.anime.Play("run");

            GridCamera.Instance.MoveTo(this.mob.transform.position + this.m_cameraOffset);

            // The camera follows each frame until the path movement reports it has finished.
            var movement = this.mob.movement as PathMovement;
            while (movement.isFinished == false)
            {
                GridCamera.Instance.MoveTo(this.mob.transform.position + this.m_cameraOffset);

                yield return null;
            }
        }

        // 도둑 퇴장
        IEnumerator DisappearCat(HuntingModel.MoveParam param, bool finish = false)
        {
            // The shrink starts from scale/100*3, the size AppearCat ends at, and goes down to 0.1
            // over 0.6 s.
            var def = Def<MobDef>.Get(53);

            // 줄어들기
            var tween = this.Tween(def.scale / 100f * 3, 0.1f, 0.6f, x =>
            {
                this.m_character.transform.localScale = Vector3.one * x;
            }, Methods.easeOutQuad);

            // 출발 종료로 인한 이동 중지
            if (this.isSelfCity == true && finish == false)
            {
                // Only in the own city and outside a capture does the mob turn to 315 and slide to
                // the target cell over the same 0.6 s as the shrink. That slide is not awaited,
                // because the shrink has the same length.
                this.mob.Roate(315f);

                var fromPosition = this.mob.transform.localPosition;
                var toPosition = GridFacade.GridToWorld(new Vector3(param.toX, param.toY));
                this.Tween01(0.6f, x =>
                {
                    this.mob.transform.localPosition = Vector3.Lerp(fromPosition, toPosition, x);
                }, Methods.easeOutQuad);
            }

            yield return tween.instruction;

            // The character is hidden again so the next sequence can reuse it, and only after that
            // is DISAPPEAR raised.
            this.m_character.SetActive(false);

            SafeInvokeExtensions.SafeInvoke(this.OnEvent, new Event(EventType.DISAPPEAR));

            yield return null;
        }
        #endregion
    }
}
