/*
 * Shows a rectangle of grid cells as a colored mesh through FieldMeshCreater, either tracking a
 * building model or standing alone with drag handles that resize it. A tracking range follows the
 * model's position and rotated shape on each model event. In resize mode LateUpdate keeps the two
 * handles on the UI plane at opposite corners, and each drag converts screen points back to grid
 * cells, rounds them and clamps the shape to 1 to 5 cells per axis before resizing the mesh and
 * moving the range.
 */
using System;
using Core;
using President.Models;
using UnityEngine;
using GridFacade = President.Grid.GridFacade;
using DragControl = Controls.DragControl;

namespace President.Grid
{
    public class FieldRange : Element
    {
        [SerializeField]
        protected FieldMeshCreater m_range;

        [SerializeField]
        protected DragControl m_leftControl;

        [SerializeField]
        protected DragControl m_rightControl;

        /// <summary>
        /// Null for ranges made by InitializeWithoutBuilding.
        /// </summary>
        private IBuildingModel m_model;

        private Vector2 m_pos;
        
        /// <summary>
        /// Size in cells as last shown or resized.
        /// </summary>
        private Vector2 m_shape;
        
        //!< プロパティ

        public FieldMeshCreater Range
        {
            get
            {
                return m_range;
            }
        }
        
        public IBuildingModel model
        {
            get
            {
                return m_model;
            }
        }

        public override GridLayer layer
        {
            get
            {
                // With no model (an effect's range) it sits on GROUND_EFFECT_2. With a model it sits on
                // GROUND_EFFECT.
                return this.m_model == null  ? GridLayer.GROUND_EFFECT_2 : GridLayer.GROUND_EFFECT;
            }
        }

        public override Vector2 pos
        {
            get
            {
                return m_pos;
            }
        }

        public Vector2 shape
        {
            get
            {
                return m_shape;
            }
        }

        public RectArea area
        {
            get
            {
                return new RectArea(this.pos, this.m_shape);
            }
        }

        //!< 関数

        public void Initialize(GridFacade facade, IBuildingModel model, Transform parent)
        {
            // model must be non-null in both branches. With a parent the range sits at the
            // parent's origin and neither subscribes to model events nor sets m_pos; without one
            // it follows the model, parented to the facade, at the model's grid position.
            this.m_model = model;

            if(parent != null)
            {
                this.transform.parent = parent;
                this.transform.localPosition = Vector3.zero;
            }
            else
            {
                model.OnEvent += this.HandleEvent;
                this.transform.parent = facade.transform;
                
                this.m_pos = model.pos;

                this.Reposition();
            }

            this.Show( BuildingGeometryExtensions.GetRotatedShape(model) );
        }

        public void InitializeWithoutBuilding(Vector2 p, Vector2 s)
        {
            // Stand-alone range with both handles enabled; having no model, it uses the
            // GROUND_EFFECT_2 layer.
            this.transform.parent = SingletonBehaviour<GridFacade>.Instance.transform;
            this.m_pos = p;

            this.Reposition();
            this.Show(s, true);
        }

        /// <summary>
        /// resize turns both handles on or off. OnDragMove is assigned, not added, so repeated Show
        /// calls keep one handler each.
        /// </summary>
        public void Show(Vector2 shape, bool resize = false)
        {
            this.m_shape = shape;
            
            m_range.SetSize( shape );

            if( this.m_leftControl != null )
            {
                 this.m_leftControl.gameObject.SetActive(resize);
                 this.m_leftControl.OnDragMove = this.OnLeftResize;
            }

            if( this.m_rightControl != null )
            {
                 this.m_rightControl.gameObject.SetActive(resize);
                 this.m_rightControl.OnDragMove = this.OnRightResize;
            }
        }

        protected void LateUpdate()
        {
            if( this.m_leftControl != null && this.m_leftControl.gameObject.activeInHierarchy )
            {
                // Handles sit half a cell before the top-left corner and half a cell before the
                // far corner (m_pos + m_shape); the resize handlers add 0.5 back to recover corner
                // coordinates. z is set to 0 to keep them on the UI plane.
                var pos = GridToUIWorld(this.m_pos - Vector2.one * 0.5f);
                
                pos.z = 0;

                this.m_leftControl.transform.position = pos;
            }

            if( this.m_rightControl != null && this.m_rightControl.gameObject.activeInHierarchy )
            {
                var pos = GridToUIWorld(this.m_pos + this.m_shape - Vector2.one * 0.5f);

                pos.z = 0;
                this.m_rightControl.transform.position = pos;
            }
        }

        private static Vector2 ScreenToGrid( Vector2 screen )
        {
            var pos = SingletonBehaviour<GridCamera>.Instance.ScreenToWorld(screen);

            return GridFacade.WorldToGrid((Vector3)pos);
        }
        
        /// <summary>
        /// Handles live in UI camera space and the range in grid camera space, so positions pass
        /// through screen space: UI world to screen, then screen to grid world to grid.
        /// </summary>
        private static Vector2 UIWorldToGrid( Vector3 uipos )
        {
            //UICameraのサブカメラからworld ->screen
            var screen_gridpos = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.WorldToScreenPoint(uipos);            
            
            //GridCameraにscreen -> world
            return ScreenToGrid( screen_gridpos );
        }
        
        /// <summary>
        /// Reverse of UIWorldToGrid: grid to world, through the grid camera to screen, then to UI
        /// world.
        /// </summary>
        private static Vector3 GridToUIWorld( Vector2 grid )
        {
            //まず、gridの位置をワールド座標系に
            var pos = GridFacade.GridToWorld(grid);

            //GridCameraワールド -> screen
            var screenpos = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(pos);

            //UICameraのサブカメラから(screen -> world)
            return SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenpos);
        }

        private void OnLeftResize( Vector2 begin, Vector2 p)
        {
            // Drag point to the nearest grid corner, for example a pointer at grid (2.3, 0.8)
            // gives (3, 1).
            var topLeft = ScreenToGrid(p) + Vector2.one * 0.5f;

            topLeft.x = Mathf.Round(topLeft.x);
            topLeft.y = Mathf.Round(topLeft.y);

            // The far corner comes from the other handle's current position, so it stays fixed
            // while this handle moves.
            var bottomRight = UIWorldToGrid(this.m_rightControl.transform.position) + Vector2.one * 0.5f;

            var shape = bottomRight - topLeft;

            shape.x = Mathf.Round(shape.x);
            shape.y = Mathf.Round(shape.y);

            m_shape.x = Mathf.Round( Mathf.Clamp( shape.x, 1.0f, 5.0f ) );
            m_shape.y = Mathf.Round( Mathf.Clamp( shape.y, 1.0f, 5.0f ) );
           
            m_range.SetSize( m_shape );
            
            // Places the range so its far corner stays put even when clamping changed the shape:
            // with far corner (6,6) and top-left dragged to (0,3), shape is (6,3), m_shape (5,3),
            // and the new position is (1,3).
            SetPosition(topLeft + shape - m_shape);
        }

        private void OnRightResize( Vector2 begin, Vector2 p)
        {
            var pos = ScreenToGrid( p ) + Vector2.one * 0.5f;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            
            var topLeft = UIWorldToGrid(this.m_leftControl.transform.position) + Vector2.one * 0.5f;
           
            // Top-left stays fixed and the shape is the distance from it to the rounded drag
            // corner, so dragging onto or past the top-left clamps to 1 cell.
            m_shape = pos - topLeft;
            
            m_shape.x = Mathf.Round( Mathf.Clamp( m_shape.x, 1.0f, 5.0f ) );
            m_shape.y = Mathf.Round( Mathf.Clamp( m_shape.y, 1.0f, 5.0f ) );
                
            m_range.SetSize( m_shape );
            
            // Re-applies the unchanged top-left so both handles are placed again at once.
            SetPosition(topLeft);
        }
        
        protected void OnDestroy()
        {
            if (this.m_model != null)
            {
                // Removing a handler that was never added, as when Initialize got a parent, has no
                // effect.
                this.m_model.OnEvent -= HandleEvent;
            }
        }

        public override float zOffset
        {
            get
            {
                return 0.1f;
            }
        }

        /// <summary>
        /// Any model event re-reads the position and rotated shape from the event's source
        /// building.
        /// </summary>
        private void HandleEvent(BuildingModel.Event evt)
        {
            this.m_pos = evt.source.pos;
            
            this.Reposition();
            this.Show(BuildingGeometryExtensions.GetRotatedShape(evt.source));
        }
        
        //!  色をセットする
        public Color color
        {
            set
            {
                m_range.SetColor(value);
            }
        }

        //!  位置をセットする
        public void SetPosition( Vector3 position )
        {
            m_pos = position;
            this.Reposition();
            // Runs the handle placement now so handles match the new position without waiting a
            // frame.
            this.LateUpdate(); // <- move
        }

        //!  点滅する
        public void Blink( float time )
        {
            m_range.SetBlink(time);
        }

        //!  見えるか変えるか
        public void SetVisible( bool visible )
        {
            m_range.SetVisible( visible );
        }

        //!  マテリアルセット
        public void SetMaterial( Material mat )
        {
            m_range.SetMaterial( mat );
        }
    }
}
