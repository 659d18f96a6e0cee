/*
 * Runs the opening effect for placing a newly bought building. Initialize builds a temporary
 * building from the store item's default parameters, positions the camera and starts two
 * coroutines at once. Plot plays the buy animation, while Rotate tweens the grid tilt from 30 to 0
 * over 1.2 seconds and then passes the model, the temporary objects and any drag in progress to
 * the facade's StartPlot. While the tween runs, the touch handlers let the player drag the
 * building or tap a field to move it, and each move requests a state update. Leaving before Rotate
 * finishes destroys the temporary building and ground.
 */
namespace President.Grid
{
    using System;
    using System.Collections;
    using System.Linq;
    using Core;
    using President.Models;
    using President.Tweening;
    using UnityEngine;
    
    public class BuildingBuyEffect : BuildingManipulator
    {
        
        IBuildingStoreItem m_store;
        
        /// <summary>
        /// The callback is not invoked here; it is only handed on to StartPlot.
        /// </summary>
        Action<Vector2, bool, bool> m_callback;
        
        bool m_grabbing;
        
        Vector2 m_lastPos;
        
        /// <summary>
        /// The world-space offset from the touch point to the building, with z zeroed, so a drag
        /// keeps the building at the same place under the finger.
        /// </summary>
        Vector3 m_grabOffset;
        
        /// <summary>
        /// Set only at the end of Rotate, just before StartPlot, so LeaveImpl then keeps the
        /// temporary objects instead of destroying them.
        /// </summary>
        bool finishState;
        
        public IBuildingStoreItem storeItem
        {
            get
            {
                return this.m_store;
            }
        }
        
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.InitialEffectMode();
            this.gridInput.SetMode(true, true, true, true, true);
            FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, GridManipulator.movingPermissionLevel, "default");
            // These three handlers are removed in LeaveImpl with matching delegates, so they stay
            // attached only while this state lives.
            this.gridInput.OnGrabBuilding += new Action<Building, Vector2>(this.OnGrab);
            this.gridInput.OnRelease += new Action(this.OnRelease);
            this.gridInput.OnSelectField += new Action<global::Grid>(this.OnSelectField);
        }
        
        public void Initialize(IBuildingStoreItem store, Action<Vector2, bool, bool> callback)
        {
            this.Initialize(store.building.defaultParam);
            // Colour effects on every IColorProvider under the temporary building are switched off
            // for the effect.
            var colorProviders = this.m_temporaryBuilding.GetComponentsInChildren(typeof(IColorProvider)).Cast<IColorProvider>();
            foreach (var provider in colorProviders)
            {
                provider.color.enabled = false;
            }
            
            var user = this.facade.currentUser;
            user.buildings.UpdateResourcesTemporary(user);
            this.m_store = store;
            this.m_grabbing = false;
            this.m_model.pos = this.ClampPosition(this.m_model.pos);
            this.gridCamera.MoveToGrid(this.m_model.pos);
            // When the AUTO_FOCUS_PLACABLE_POSITION feature is off, the clamped position is
            // replaced by a placeable one and the camera moves a second time.
            if (!(bool)this.facade.features[FeatureType.AUTO_FOCUS_PLACABLE_POSITION])
            {
                this.m_model.pos = this.GetPlacablePosition();
                this.gridCamera.MoveToGrid(this.m_model.pos);
            }
            
            Singleton<MobController>.Instance.HideAllMob();
            this.m_callback = callback;
            // Both coroutines run side by side, so the buy animation plays while the grid rotates.
            this.StartCoroutine(this.Rotate());
            this.StartCoroutine(this.Plot());
        }
        
        protected override void LeaveImpl()
        {
            // The rotation is stopped here too, in case the state is left before Rotate reaches
            // its end.
            SingletonBehaviour<GridRotator>.Instance.active = false;
            base.LeaveImpl();
            this.gridInput.OnGrabBuilding -= new Action<Building, Vector2>(this.OnGrab);
            this.gridInput.OnRelease -= new Action(this.OnRelease);
            this.gridInput.OnSelectField -= new Action<global::Grid>(this.OnSelectField);
            FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, GridManipulator.movingPermissionLevel, "default");
            if (!this.finishState)
            {
                UnityEngine.Object.Destroy(this.m_temporaryBuilding.gameObject);
                UnityEngine.Object.Destroy(this.m_temporaryGround.gameObject);
            }
        }
        
        public override void Update()
        {
            base.Update();
            if (this.m_grabbing)
            {
                // With no current touch, the drag is skipped for this frame, but m_grabbing stays
                // set.
                if (this.gridInput.lastTouches == null || this.gridInput.lastTouches.Length == 0)
                {
                    return;
                }
                
                var touchPos = this.gridInput.lastTouches[0].position;
                var worldPos = (Vector3)this.gridCamera.ScreenToWorld(touchPos);
                worldPos += this.m_grabOffset;
                this.m_model.floatPos = (Vector2)GridFacade.WorldToGrid(worldPos);
                // The move sound and the update request fire only when pos differs from the last
                // recorded value, not on every frame of a drag.
                if (m_lastPos != m_model.pos)
                {
                    m_lastPos = m_model.pos;
                    RequestUpdateState();
                    Singleton<SoundManager>.Instance.PlaySE("050_e_build_move", -1f, 0f, false);
                }
            }
        }
        
        private IEnumerator Plot()
        {
            this.UpdateState();
            yield return this.m_temporaryBuilding.animationPlayer.PlayBuyAnimation();
        }
        
        private IEnumerator Rotate()
        {
            GridRotator rot = SingletonBehaviour<GridRotator>.Instance;
            rot.active = true;
            // Each yield of 0 waits one frame.
            yield return 0;
            yield return this.Tween01(1.2f, delegate (float x)
            {
                // x runs from 0 to 1 and the tilt goes from 30 to 0, so x = 0.5 gives a tilt of
                // 15.
                rot.rot = Mathf.Lerp(30f, 0f, x);
            }, new TweeningContext.Method(Methods.easeInOutQuad)).instruction;
            
            yield return 0;
            this.finishState = true;
            // The current grab state and offset are passed on so that a drag in progress can
            // continue in the next state.
            this.facade.StartPlot(this.m_store, this.m_callback, this.m_model, this.m_temporaryBuilding, this.m_temporaryGround, this.m_grabbing, this.m_grabOffset);
        }
        
        private void OnGrab(Building building, Vector2 screenPos)
        {
            // A drag starts only when the grabbed building is the temporary one; grabbing any
            // other building clears m_grabbing.
            m_grabbing = (building == m_temporaryBuilding);
            RequestUpdateState();

            var worldPos = (Vector3)gridCamera.ScreenToWorld(screenPos);
            var buildingPos = GridFacade.GridToWorld((Vector3)building.pos);
            m_grabOffset = buildingPos - worldPos;
            m_grabOffset.z = 0.0f;
        }
        
        private void OnRelease()
        {
            m_grabbing = false;
        }
        
        private void OnSelectField(global::Grid g)
        {
            // A tap that hits no field is ignored.
            if (null == g) return;

            var world = GridFacade.GridToWorld(new Vector3(g.X, g.Y, 0));
            // The camera pans to the tapped field over 0.2 seconds at constant speed.
            this.gridCamera.MoveTo(world, 0.2f, new TweeningContext.Method(Methods.linear));
            
            // This reads lastTouches[0] only with the same empty check that Update makes.
            if (gridInput.lastTouches != null && gridInput.lastTouches.Length > 0)
            {
                // The model is moved to the grid cell under the touch, not to the coordinates of
                // g.
                m_model.pos = (Vector2)GridFacade.WorldToGrid((Vector3)this.gridCamera.ScreenToWorld(gridInput.lastTouches[0].position));
            }
            
            RequestUpdateState();
        }
    }
}
