/*
 * Plays a release effect when a releasable building is deleted: a ground highlight fades in, a
 * burst of particles rises from the building's world position, and the highlight fades out and is
 * discarded. Each deletion runs its own coroutine and ground effect, while all of them share the
 * one particle system instance made in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static President.Models.Buildings;
using President.Tweening;


namespace President.Grid
{
    //!  解放エフェクト演出
    /*!
     *  配置禁止エリアの解放演出に使用します
     *  */
    public class ReleaseEffectController :BuildingsEventHandler
    {
        [SerializeField]
        private ParticleSystem m_releaseParticle;

        private ParticleSystem m_releaseParticleInstance;

        // Use this for initialization
        private void Awake()
        {
            // A copy of the assigned particle prefab, parented here, is the one every burst emits
            // through.
            this.m_releaseParticleInstance = Object.Instantiate(this.m_releaseParticle) as ParticleSystem;
            this.m_releaseParticleInstance.transform.parent = this.transform;
        }
        
        private void RelaseEffect( Vector3 pos, Vector2 gridPos )
        {
            this.StartCoroutine( Emit( pos ,gridPos ) );   
        }
        
        private IEnumerator Emit( Vector3 pos, Vector2 gridPos )
        {
            // Fade in over 0.2 s to alpha 0.7, then the burst, then a 1.5 s fade back to 0; each
            // yield waits for its tween to finish.
            GroundEffect ground = facade.effects.Acquire<GroundEffect>( GridEffects.Type.GROUND_EFFECT_FOR_EXTEND );
            ground.Set( gridPos, GridEffect.Rotation.NONE );
            yield return this.Tween01()
                    .OnUpdate( (float x) =>
                ground.color = Color.Lerp( new Color( 1, 1, 1, 0 ), new Color( 1, 1, 1, 0.7f ), x ))
                    .Duration( 0.2f ).Curve( Methods.easeInOutQuad ).Invoke().instruction;
            
                  
            for( int i = 0; i < 10; i++ )
            {
                // Ten particles, each offset from pos by x in -40..40 and y in -20..40, rising at
                // 16 to 96 units per second with size 2.4 to 46 and lifetime 2.4 to 3.2 seconds.
                Vector3 spos = new Vector3( Random.Range( -40f, 40f ), Random.Range( -20f, 40f ), 0 );
                m_releaseParticleInstance.Emit( pos + spos, Vector3.up * Random.Range( 16f, 96f),
                                               Random.Range( 2.4f, 46 ), Random.Range( 2.4f, 3.2f ), Color.white );
            }
            
            yield return this.Tween01().OnUpdate( (float x) =>
                ground.color = Color.Lerp( new Color( 1, 1, 1, 0.7f ), new Color( 1, 1, 1, 0 ), x ) )
                    .Duration( 1.5f ).Curve( Methods.easeInOutQuad ).Invoke().instruction;

            // The ground effect is handed back only after the fade out, with the discard request
            // committed right away.
            facade.effects.RequestDiscard( ground );
            facade.effects.CommitDiscard();
        }

        public override void HandleEvent(Event evt)
        {
            //!減ったのだけになる
            if (evt.type == EventType.DELETE && evt.model.def.isReleasable )
            {
                // Only DELETE events of models whose definition is releasable trigger the effect;
                // the model's grid position gives both the particle origin in world space and the
                // ground effect cell.
                Vector3 p = GridFacade.GridToWorld(evt.model.pos); //< World.
                this.RelaseEffect( p, evt.model.pos );
               
            }
        }
    }
}
