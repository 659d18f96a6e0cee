/*
 * Backs the screenshot-sharing popup, which shows up to two present rewards and chooses a share
 * message. The message depends on whether the present was already received, and on whether the
 * trigger was a level-up or a first play. Twitter and Facebook availability is read from the
 * session's share model.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

namespace President.ViewModels
{
	public class ShareScreenShotViewModel : BasicViewModel
    {
        private Reward m_reward2;
        private Reward m_reward;
        private bool m_isLevelUp;
        private bool m_isAlready;

#region コールバック登録
        /// <summary> Twitterの必要な内容をモデルに入れる </summary>
        public Command OnTwitter = new Command(()=>{});

        /// <summary> Facebookの必要な内容をモデルに入れる </summary>
		public Command OnFacebook = new Command(()=>{});
#endregion

		/// <summary>
		/// The list must hold at least one entry, since index 0 is read unconditionally; entries
		/// past the second are ignored.
		/// </summary>
		public ShareScreenShotViewModel(List<Reward> reward, bool levelUp,bool already)
        {
            // プレゼントは必ず1つ以上ある
            m_reward = reward[0];

            // ２つ以上ある場合プレゼントを追加
            if(reward.Count > 1)
            {
                // プレゼントを追加
                m_reward2 = reward[1];
            }

            // すでに受け取っている
            m_isAlready = already;
            
            // 「レベルアップ」 or 「初回プレイ」を表示
            m_isLevelUp = levelUp;
        }

        public string presentName
        {
            get { return m_reward == null ? string.Empty : m_reward.GetRewardName(); }
        }

        public SpriteRepresentation presentIcon
        {
            get { return m_reward == null ? null : m_reward.GetIcon(); }
        }

        public int presentCount
        {
            // The amount is worked out for the session's current user each time it is read.
            get { return m_reward == null ? 0 : m_reward.GetAmount(Session.current.user); }
        }

        public bool present2Exist
        {
            get {return m_reward2 == null ? false : true;}
        }

        public string present2Name
        {
            get { return m_reward2 == null ? string.Empty : m_reward2.GetRewardName(); }
        }

        public SpriteRepresentation present2Icon
        {
            get { return m_reward2 == null ? null : m_reward2.GetIcon(); }
        }

        public int present2Count
        {
            get { return m_reward2 == null ? 0 : m_reward2.GetAmount(Session.current.user); }
        }

        /// <summary> レベルアップ</summary>
        public bool isLevelUp
        {
            get { return m_isLevelUp; }
        }

        /// <summary> 初回プレイ </summary>
        public bool isCapture
        {
            // Always the inverse of isLevelUp, so exactly one of the two is true.
            get { return !m_isLevelUp; }
        }

        /// <summary> 取得済み </summary>
        public bool isAlreadyGet
        {
            get { return m_isAlready; }
        }

        /// <summary> Facebook投稿が出来るか </summary>
        public bool enableFacebook
        {
            get { return Session.current.shareScreenShotModel.enableFacebook; }
        }

        /// <summary> Twitter投稿が出来るか </summary>
        public bool enableTWitter
        {
            get { return Session.current.shareScreenShotModel.enableTwitter; }
        }

        /// <summary> 投稿内容表示するテキスト </summary>
        public string shareText
        {
            get
            {
                string text = string.Empty;

                // Already received wins over the other two. Because isCapture is !isLevelUp, one
                // of the last two branches always matches, and both pick the same message.
                if (isAlreadyGet)
                {
                    text = GameString.GetString(Message.Common_msg.SHARE_PRESENT_GET_ALREAY);
                }
                else if (isLevelUp)
                {
                    text = GameString.GetString(Message.Common_msg.SHARE_PRESENT_GET);
                }
                else if (isCapture)
                {
                    text = GameString.GetString(Message.Common_msg.SHARE_PRESENT_GET);
                }

                return text;
            }
        }

        /// <summary> 取得済みを表示するテキスト </summary>
        public string alreadyGetText
        {
            get
            {
                return GameString.GetString(Message.Common_msg.SHARE_PRESENT_GET_ALREAY);
            }
        }
	}
}
