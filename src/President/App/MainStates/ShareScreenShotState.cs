/*
 * Captures the current grid camera view as a texture and shows it in a share panel, from which the
 * player can post it to Twitter or Facebook through the native layer. The native receiver reports
 * the post result back to this state. A successful post is then reported to the server, either as
 * a level-up share or as a screenshot share, and counts toward the share mission. Set must be
 * called before entering. The texture is shared by both share handlers and is destroyed on leave.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Views;
using Message;

namespace President.App.MainStates
{
  public class ShareScreenShotState	: PlayingState {
		public const string SHARE_SNS_SEND_KEY = "SHARE_SEND";
		public const string SHARE_ID_KEY = "SHARE_ID";

		private ShareScreenShotViewModel m_viewModel;
		private Texture2D m_texture;
		private Def<LevelDef>.Ref m_levelUp;
		private ShareScreenShotModel m_model;
		private List<Reward> m_reward;

		/// <summary>
		/// If levelUp is non-null, SendShare uses the level-up endpoint and LevelUpCallback applies
		/// the rewards. Otherwise shareModel must be non-null, because its lastSwitchDate is read
		/// when posting.
		/// </summary>
		public void Set(List<Reward> reward, Def<LevelDef>.Ref levelUp, ShareScreenShotModel shareModel) {
			m_reward = reward;
			m_levelUp = levelUp;
			m_model = shareModel;
		}

		protected override void EnterImpl() {
			m_texture = SingletonBehaviour<GridCamera>.Instance.TakeScreensShotTexture2D();
			// The last flag is true only when a share model exists and its reward can no longer be
			// received. A null model gives false.
			m_viewModel = new ShareScreenShotViewModel(m_reward, false ,(m_model != null && !m_model.canReceive) );
			m_viewModel.OnRequestClose += Close;
			m_viewModel.OnTwitter += OnTwitter;
			m_viewModel.OnFacebook += OnFacebook;
			m_basePanel = panels.Show<PanelShareScreenShot>("ShareScreenShotPanel", m_viewModel);
			(m_basePanel as PanelShareScreenShot).SetTexture(m_texture);

			SingletonBehaviour<NativeReceiver>.Instance.OnScreenShotShareSNS += OnShareSNS;

			// Stores the receivable share's date under SHARE_ID_KEY when the state is entered,
			// whether or not a post follows.
			if (m_model != null && m_model.canReceive) {
				PlayerPrefs.SetString(SHARE_ID_KEY, m_model.lastSwitchDate);
				PlayerPrefs.Save();
			}
		}

		protected override void LeaveImpl() {
			SingletonBehaviour<NativeReceiver>.Instance.OnScreenShotShareSNS -= OnShareSNS;

			// Detaches the texture from the panel before destroying it, and nulls the field so a
			// second leave does nothing.
			if (m_texture != null) {
				(m_basePanel as PanelShareScreenShot).RemoveTexture();
				UnityEngine.Object.Destroy(m_texture);
				m_texture = null;
			}
		}

		public override void OnBack() {
			if (!ViewPanelsHide()) {
				Close();
			}
		}

		private void OnTwitter() {
			if(!Native.Instance.isInstallPackage("com.twitter.android")) {
				gameUI.ShowAlertDialog(GameString.GetString(Common_msg.NOTICE_TWITTER_INSTALL), () => { });
				return;
			}
			Native.Instance.shareTwitter(string.Format(GameString.GetString(Common_msg.SHARE_MESSAGE), currentUser.name, string.Format("{0:#,0}", currentUser.population.currentPeople)), m_texture.EncodeToPNG());
		}

		private void OnFacebook() {
			if(!Native.Instance.isInstallPackage("com.facebook.katana")) {
				gameUI.ShowAlertDialog(GameString.GetString(Common_msg.NOTICE_FACEBOOK_INSTALL), () => { });
				return;
			}
			Native.Instance.shareFacebook(string.Format(GameString.GetString(Common_msg.SHARE_MESSAGE), currentUser.name), m_texture.EncodeToPNG());
		}

		/// <summary>
		/// Raised by the native side after an SNS post; only a successful post reaches the server.
		/// </summary>
		private void OnShareSNS(bool success) {
			if (success) {
				SendShare ();
			} else {
				gameUI.ShowAlertDialog(GameString.GetString(Common_msg.SHARE_POST_FAILED), () => { });
			}
		}

		private void SendShare() {
			if(m_levelUp != null) {
				HttpManager.I.ShareLevelUp (m_levelUp.id, LevelUpCallback);
			} else {
				HttpManager.I.ShareScreenShot (m_model.lastSwitchDate, ShareRewardCallback);
			}

			if (Session.current.missions != null) {
				Session.current.SetFlgShareLandscape ();
				Session.current.missions.CheckCondition<ShareLandscapeCondition>(null, 1);
			}
		}

		private void ShareRewardCallback(Models.Apis.ShareRewardResponse response) {
			// The notice count is increased only when the reward was receivable at the time of the
			// callback.
			if (m_model.canReceive) {
				currentUser.notice += 1;
			}

			// The session's share model is replaced only when the player dismisses the dialog,
			// just before returning to the in-game state.
			gameUI.ShowAlertDialog(GameString.GetString(Common_msg.SHARE_POST_SUCCESS), () => {
				Session.current.shareScreenShotModel = response.model;
				Close ();
			});
			PlayerPrefs.SetString (SHARE_SNS_SEND_KEY, "false");
		}

		private void LevelUpCallback(None none) {
			// Expects at least one reward entry; only the first two entries are applied.
			m_reward [0].Apply (currentUser);
			if (m_reward.Count > 1) {
				m_reward[1].Apply (currentUser);
			}
			gameUI.ShowAlertDialog("Level投稿成功(テストメッセージ)", () => {
				Close();
			});
		}

		private void Close() {
			Enter<InGameState>();
		}
	}


}
