/*
 * Backs the destination screen, which offers the player's own company or an enemy company as the
 * target. isOpenAttack tells the view whether the enemy option is open, based on the player's
 * tutorial progress.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Tutorial;
using System.Linq;

namespace President.ViewModels
{
    /// <summary>
    /// 行き先選択ビューモデル
    /// </summary>
    public class SelectDestinationViewModel : ViewModel
    {
        // 自分の会社を選択した時
        public Command OnSelectMyCompany = new Command(() => {});

        // 敵の会社を選択した時
        public Command OnSelectEnemyCompany = new Command(() => {});

        /// <summary>
        /// 攻撃が解禁されているかを取得する
        /// </summary>
        /// <value> 解禁されていたらtrue </value>
        public bool isOpenAttack
        {
            get
            {
                // ターゲット解禁情報取得
                UserModel user = Session.current.user;
                // Both scene lookups search every SceneDef by name on each read.
                var wait = Def<SceneDef>.GetAll().Where(x => x.name == "TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").FirstOrDefault();
                // A finished unlock scene opens attack at once, no matter what the second check
                // would say.
                if (wait != null)
                {
                    // 解禁シーンが終了済みの時
                    if (wait.IsFinish(user) == true)
                    {
                        return true;
                    }
                }

                var sceneDef = Def<SceneDef>.GetAll().Where(x => x.name == "TUTORIAL_OPEN_ATTACK_INSTRUCTION").FirstOrDefault();
                // Attack is locked only when the open-attack scene exists, the user has not
                // finished it, and it is not the scene the tutorial is on now. If neither scene
                // exists, the result is true.
                if (sceneDef != null)
                {
                    // シーンが未完了かつ現在のシーンではない時
                    if (sceneDef.IsFinish(user) == false && SingletonBehaviour<TutorialController>.Instance.IsCurrentScene(sceneDef) == false)
                    {
                        // 解禁されていない
                        return false;
                    }
                }

                // 解禁されている
                return true;
            }
        }
    }
}
