/*
 * Scene singleton that keeps exactly one of two character lights on, left or right, as chosen by
 * Set.
 */
using UnityEngine;

namespace President.UI
{
    // キャラクターのLight用に作ったハゲ
    // 座標の左右切り替えくらいしかできない
    public class CharacterLightManager : SingletonBehaviour<CharacterLightManager>
    {
        [SerializeField]
        private GameObject leftLight;
        
        [SerializeField]
        private GameObject rightLight; 

        public void Set( bool isRight )
        {
            this.leftLight.SetActive( !isRight );
            this.rightLight.SetActive( isRight );
        }
    }
}
