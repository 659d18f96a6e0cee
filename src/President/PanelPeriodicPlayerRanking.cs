/*
 * Periodic player ranking result panel. Each public method plays a fixed sound effect or BGM, or
 * starts a looping animation on the player model. PlayJump and PlayThinking each start a coroutine
 * that keeps replaying the given state on the first Animator under m_player.
 */
using President.ViewModels;
using System.Collections;
using UnityEngine;

namespace President
{
    public class PanelPeriodicPlayerRanking : Panel
    {
        public GameObject m_player;

        // アニメーション開始時の SE
        public void PlayStartSE()
        {
            SoundManager.I.PlaySE("011_jingle_pvpresult");
        }

        // BGM
        public void PlayBGM() { SoundManager.I.PlayBGM("1016_bgm_attack_result"); }

        // 結果発表 時の SE
        public void PlayResultSE() { SoundManager.I.PlaySE("056_e_build_ex"); }

        public void PlayRewardSE() {
            SoundManager.Instance.PlaySE("162_e_team_reward");
        }

        // 昇格 時の SE
        public void PlayRankUpSE()
        {
            SoundManager.Instance.PlaySE("006_jingle_city_rankup");
        }

        // 降格 時の SE
        public void PlayRankDownSE()
        {
            SoundManager.Instance.PlaySE("025_e_depot_item");
        }

        // 発表時のアニメーション
        public void PlayJump()
        {
            StartCoroutine(Playing("jump"));
        }

        // 賞品表示時のアニメーション
        public void PlayThinking()
        {
            StartCoroutine(Playing("thinking"));
        }


        private IEnumerator Playing(string animation)
        {
            var anime = m_player.GetComponentInChildren<Animator>();

            // The loop has no exit, so each call adds a coroutine that lasts until the GameObject
            // is deactivated or destroyed.
            while (true)
            {
                if (anime != null)
                {
                    anime.Play(animation);
                }

                yield return null;

                // The wait checks the jump state whatever animation was passed, so any other state
                // is played again on the next frame.
                while (anime.GetCurrentAnimatorStateInfo(0).IsName("jump"))
                {
                    yield return null;
                }
            }
        }

    }
}
