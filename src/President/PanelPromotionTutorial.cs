/*
 * Promotion tutorial panel whose public methods each play a fixed sound effect or BGM, or start
 * the jump animation on the player model. PlayJump starts a coroutine that plays the jump state on
 * the first Animator under m_player, waits while that state is playing, and then plays it again.
 */
using President.ViewModels;
using System.Collections;
using UnityEngine;

namespace President
{
    public class PanelPromotionTutorial : Panel
    {
        public GameObject m_player;

        // アニメーション開始時の SE
        public void PlayStartSE()
        {
            SoundManager.I.PlaySE("011_jingle_pvpresult");
        }

        // BGM
        public void PlayBGM() { SoundManager.I.PlayBGM("1016_bgm_attack_result"); }

        // モデル登場時の SE
        public void PlayAppearModelSE()
        {
            SoundManager.Instance.PlaySE("024_tap_item_get");
        }

        // ランクUI登場時の SE
        public void PlayAppearRankSE() { SoundManager.I.PlaySE("056_e_build_ex"); }

        // ランクアイコン登場時の SE
        public void PlayAppearRankIcon()
        {
            SoundManager.Instance.PlaySE("114_e_pvp_promotion");
        }

        // 発表時のアニメーション
        public void PlayJump()
        {
            StartCoroutine(Playing());
        }

        private IEnumerator Playing()
        {
            var anime = m_player.GetComponentInChildren<Animator>();

            // With no exit, every PlayJump call adds another loop that lasts until the GameObject
            // is deactivated or destroyed.
            while (true)
            {
                if (anime != null)
                {
                    anime.Play("jump");
                }

                yield return null;

                while (anime.GetCurrentAnimatorStateInfo(0).IsName("jump"))
                {
                    yield return null;
                }
            }
        }

    }
}
