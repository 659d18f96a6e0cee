/*
 * Drives a multiplayer team battle result screen that is animated in stages. Awake puts every
 * animated element into a hidden, flattened or off-screen (x 2000) starting state. SetModels
 * stores the finish model, lays out the reward slots and primes the rating panel. The public
 * coroutines then bring in the title, team models, per-category scores, totals, win or draw signs
 * and personal rewards; AppearResult and AppearReward read the stored model, so SetModels must run
 * first. Those coroutines only change animation name fields, and Update applies them to the models
 * every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using President;
using President.Binders;
using President.Models;
using President.Models.Apis.MultiPlay;
using President.ViewModels;

namespace President
{
	public class PanelResultTeamMulti : Panel
	{
		/// <summary>
		/// Set only by SetModels and read by AppearResult, AppearReward and their helpers, which
		/// fail on null if SetModels has not been called.
		/// </summary>
		private FinishTeamMultiModel m_finishModel;

		[SerializeField]
		private GameObject m_window;
		public GameObject window { get { return m_window; } }
		[SerializeField]
		private GameObject m_centerBG;
		[SerializeField]
		private GameObject m_resultRoot;
		[SerializeField]
		private GameObject m_personalResultRoot;
		[SerializeField]
		private GameObject m_playerModel;
		/// <summary>
		/// Animator state name that Update applies to the player model each frame; AppearReward
		/// changes it according to overall rank.
		/// </summary>
		private string m_playerAnim = "idle";

		[SerializeField]
		private GameObject m_rewardRoot;

		/// <summary>
		/// SetModels fills one slot per reward in order and hides the rest, so it relies on there
		/// being no more than five rewards.
		/// </summary>
		[SerializeField]
		public PvPReward[] pvpRewards = new PvPReward[5];

		/// <summary>
		/// Indices 0 to 2 hold a ProgressBar with a tk2dTextMesh (population, coin, area), index 3
		/// a Unity TextMesh flag count and index 4 the buyout row; both arrays need at least five
		/// entries.
		/// </summary>
		[SerializeField]
		private GameObject[] m_teamLScore;
		[SerializeField]
		private GameObject[] m_teamRScore;

		/// <summary>
		/// One floating "+Npt" text per side, reused by every score row: each row moves it to its
		/// own score text and shows it again.
		/// </summary>
		[SerializeField]
		private tk2dTextMesh m_leftAddPointEffect;
		[SerializeField]
		private tk2dTextMesh m_rightAddPointEffect;

		[SerializeField]
		private GameObject m_teamLTotalScoreText;
		[SerializeField]
		private GameObject m_teamRTotalScoreText;

		private int m_teamLTotalPoint;
		private int m_teamRTotalPoint;

		[SerializeField]
		private GameObject m_teamLWinLose;
		[SerializeField]
		private GameObject m_teamRWinLose;
		[SerializeField]
		private GameObject m_drawIcon;

		public float visitorModelScale = 2.0f;
		public GameObject m_leftTeam;
		/// <summary>
		/// Read by Update every frame; AppearResult switches it to "jump" or "thinking" once the
		/// result is known.
		/// </summary>
		private string m_leftTeamAnim = "idle";
		public GameObject m_rightTeam;
		private string m_rightTeamAnim = "idle";

		[SerializeField]
		private GameObject titleLogo;
		/// <summary>
		/// Title bounce state: the resting position is captured in Awake, and AppearTitle advances
		/// the velocity and bounce count.
		/// </summary>
		private Vector3 titleBasePos = Vector3.zero;
		private float titleVelocityY;
		private int titleBoundCount;

		[SerializeField]
		private GameObject[] m_personalResults;

		[SerializeField]
		private GameObject m_personalTotalResult;

		[SerializeField]
		private GameObject halo;

		[SerializeField]
		private tk2dSprite gettingSprite;

		[SerializeField]
		private PvPResultRatingInfo m_rateRoot;

		[SerializeField]
		private GameObject confetti;

		/// <summary>
		/// Held between RemoveRewardAndAppearRate and the tween completion that passes it to the
		/// rating panel.
		/// </summary>
		private Action prizeCallback;

		[SerializeField]
		private GameObject m_buttonOk;
		[SerializeField]
		private GameObject m_buttonInfo;

		/// <summary>
		/// Sets the starting state that the later tweens animate from, so each element grows,
		/// unfolds or slides in instead of popping into view.
		/// </summary>
		private void Awake()
		{
			halo.transform.localScale = Vector3.zero;

			m_teamLWinLose.transform.localScale = Vector3.zero;
			m_teamRWinLose.transform.localScale = Vector3.zero;
			m_drawIcon.transform.localScale = Vector3.zero;

			// x 2000 parks these roots off-screen to the right, and later tweens slide them to x
			// 0. The two result roots copy y and z from m_rewardRoot, so they share its height and
			// depth.
			m_resultRoot.transform.localPosition = new Vector3(2000, m_rewardRoot.transform.localPosition.y, m_rewardRoot.transform.localPosition.z);
			m_personalResultRoot.transform.localPosition = new Vector3(2000, m_rewardRoot.transform.localPosition.y, m_rewardRoot.transform.localPosition.z);
			m_rewardRoot.transform.localPosition = new Vector3(2000, m_rewardRoot.transform.localPosition.y, m_rewardRoot.transform.localPosition.z);
			m_rateRoot.transform.localPosition = new Vector3(2000, m_rateRoot.transform.localPosition.y, m_rateRoot.transform.localPosition.z);

			// The title starts at double size, and AppearModels scales it back to one.
			titleLogo.transform.localScale = Vector3.one * 2.0f;
			// A y scale of zero flattens the centre background, and AppearModels unfolds it to
			// full height.
			m_centerBG.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

			// The resting position is recorded before the title is raised 130 units, so
			// AppearTitle drops it from above.
			titleBasePos = titleLogo.transform.localPosition;
			titleLogo.transform.localPosition += Vector3.up * 130.0f;

			m_buttonOk.transform.localScale = Vector3.zero;
			m_buttonInfo.transform.localScale = Vector3.zero;

			// Only the first three rows have progress bars and tk2dTextMesh labels, so they are
			// cleared separately from rows 3 and 4, which use Unity TextMesh.
			for (var i = 0; i < 3; i++)
			{
				// Refreshes each bar from whatever values it already holds before any score has
				// been assigned.
				m_teamLScore[i].GetComponentInChildren<ProgressBar>().UpdateProgress();
				m_teamRScore[i].GetComponentInChildren<ProgressBar>().UpdateProgress();
				TextMeshUtility
						.SetText(m_teamLScore[i].GetComponentInChildren<tk2dTextMesh>(), string.Empty, string.Empty);
				TextMeshUtility
						.SetText(m_teamRScore[i].GetComponentInChildren<tk2dTextMesh>(), string.Empty, string.Empty);
			}
			for (var i = 3; i < 5; i++)
			{
				TextMeshUtility
						.SetText(m_teamLScore[i].GetComponentInChildren<TextMesh>(), string.Empty, string.Empty);
				TextMeshUtility
						.SetText(m_teamRScore[i].GetComponentInChildren<TextMesh>(), string.Empty, string.Empty);
			}

			foreach (var personalResult in m_personalResults)
			{
				personalResult.transform.localScale = Vector3.zero;
			}
			m_personalTotalResult.transform.localScale = Vector3.zero;
			// Kept off until AppearReward pops the total result in and turns the particles on.
			m_personalTotalResult.GetComponentInChildren<ParticleRenderer>().enabled = false;

			// The buyout row is flattened vertically, and UpdateBuyupPoint scales it back to one.
			m_teamLScore[4].transform.localScale = new Vector3(1, 0, 1);
			m_teamRScore[4].transform.localScale = new Vector3(1, 0, 1);

			TextMeshUtility.SetText(m_teamLTotalScoreText.GetComponent<tk2dTextMesh>(), string.Empty, string.Empty);
			TextMeshUtility.SetText(m_teamRTotalScoreText.GetComponent<tk2dTextMesh>(), string.Empty, string.Empty);
		}

		public void SetModels(FinishTeamMultiModel finishModel)
		{
			m_finishModel = finishModel;

			// After the loop, count is the number of rewards, and it chooses the layout below.
			var count = 0;
			foreach (var reward in finishModel.rewards)
			{
				pvpRewards[count].Setup(reward, 0);
				count++;
			}

			// Slots past the last reward are hidden; with two rewards, slots 2 to 4 are switched
			// off.
			for (var i = count; i < 5; i++)
			{
				pvpRewards[i].gameObject.SetActive(false);
			}

			// Spreads the visible slots around the centre and puts the getting sprite after the
			// last one. With two rewards they sit at x -80 and 18 and the sprite at 202. With none
			// the sprite is hidden, and with five the positions set in the scene are kept.
			switch (count)
			{
				case 0: {
					gettingSprite.gameObject.SetActive(false);
					break;
				}
				case 1: {
					pvpRewards[0].transform.localPosition = new Vector3(0, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
					gettingSprite.transform.localPosition = new Vector3(172.0f, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
					break;
				}
				case 2: {
					pvpRewards[0].transform.localPosition = new Vector3(-80, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
					pvpRewards[1].transform.localPosition = new Vector3(18, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
					gettingSprite.transform.localPosition = new Vector3(202.0f, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
					break;
				}
				case 3: {
					pvpRewards[0].transform.localPosition = new Vector3(-158, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
					pvpRewards[1].transform.localPosition = new Vector3(-57, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
					pvpRewards[2].transform.localPosition = new Vector3(44, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
					gettingSprite.transform.localPosition = new Vector3(214.0f, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
					break;
				}
				case 4: {
					pvpRewards[0].transform.localPosition = new Vector3(-211, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
					pvpRewards[1].transform.localPosition = new Vector3(-107, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
					pvpRewards[2].transform.localPosition = new Vector3(-3, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
					pvpRewards[3].transform.localPosition = new Vector3(100, pvpRewards[3].transform.localPosition.y, pvpRewards[3].transform.localPosition.z);
					gettingSprite.transform.localPosition = new Vector3(264.0f, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
					break;
				}
				case 5: {
					break;
				}
			}

			// Activated and filled with the before and after rates now, but it stays off-screen at
			// x 2000 until RemoveRewardAndAppearRate slides it in.
			m_rateRoot.gameObject.SetActive(true);
			m_rateRoot.Setup(finishModel.beforeRate, finishModel.afterRate);
		}

		/// <summary>
		/// Simple bounce: each frame the velocity drops by 80 (per frame, not scaled by time), and
		/// the position moves by velocity times deltaTime. Falling below y 0 clamps the title to 0
		/// and reverses the velocity at half strength, so a -800 landing leaves at +400. After
		/// three bounces it snaps to y 0. The count is never reset, so a second run ends at once.
		/// </summary>
		public IEnumerator AppearTitle()
		{
			while (true)
			{
				if (3 <= titleBoundCount)
				{
					break;
				}

				titleVelocityY += -80;
				titleLogo.transform.localPosition += new Vector3(0, titleVelocityY, 0) * Time.deltaTime;
				if (titleLogo.transform.localPosition.y < 0)
				{
					titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0, titleBasePos.z);
					titleBoundCount++;

					titleVelocityY *= -0.5f;
				}

				// Yields once per frame, so each frame adds one step of gravity.
				yield return new WaitForEndOfFrame();
			}
			titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0, titleBasePos.z);
		}

		public IEnumerator AppearModels()
		{
			confetti.SetActive(true);

			// Over about one second the title shrinks to normal size and rises to y 192, the
			// result root slides in from x 2000 and the centre background unfolds.
			iTween.ScaleTo(titleLogo, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.MoveTo(titleLogo, iTween.Hash("y", 192f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.MoveTo(m_resultRoot, iTween.Hash("x", 0f, "islocal", true, "time", 1f, "easeType", iTween.EaseType.easeInQuad));
			iTween.ScaleTo(m_centerBG, iTween.Hash("y", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad));

			SoundManager.Instance.PlaySE("024_tap_item_get");

			yield return new WaitForSeconds(0.5f);

			// Team models slide to their local origin only in a session that is not pseudo;
			// otherwise they stay where the scene placed them.
			if (!Session.current.isPseudo)
			{
				iTween.MoveTo(m_leftTeam, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
				iTween.MoveTo(m_rightTeam, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
				SoundManager.Instance.PlaySE("118_e_pvp_result_mob");
			}

			// The whole coroutine takes about 1.5 seconds, which gives the half-second tweens and
			// the one-second tweens time to settle.
			yield return new WaitForSeconds(1.0f);
		}

		/// <summary>
		/// A zero point hides the text. Otherwise the text shows the signed value in green for
		/// positive or red for negative; for example 30 becomes "+30pt" and -5 becomes "-5pt". It
		/// is placed at the score text's world position with local z -10, floats 25 units up and
		/// plays a sound.
		/// </summary>
		private void ShowAddingPoint(tk2dTextMesh text, Vector3 pos, int point)
		{
			if (point == 0)
			{
				text.gameObject.SetActive(false);
				return;
			}

			text.gameObject.SetActive(true);
			// Negative numbers already print their own minus sign, so only positives get "+".
			var sign = point <= 0 ? string.Empty : "+";
			text.gameObject.transform.position = pos;
			text.gameObject.transform.SetLocalZ(-10);
			TextMeshUtility.SetText(text, string.Concat(sign, point, "pt"), string.Empty);
			text.color = point <= 0 ? Color.red : Color.green;

			iTween.MoveAdd(text.gameObject, iTween.Hash("y", 25f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

			SoundManager.Instance.PlaySE("122_pvp_result_bpoint");
		}

		/// <summary>
		/// Both bars use the combined score as their total, so their lengths show each team's
		/// share. The counters fill in 21 frames (i from 0 to 20) using integer division; for a
		/// score of 1000, frame 7 shows 7000 / 20 = 350 and frame 20 shows exactly 1000.
		/// </summary>
		private IEnumerator UpdateProgress(GameObject progressL, int scoreL, int pointL, GameObject progressR, int scoreR, int pointR)
		{
			var progressBarL = progressL.GetComponentInChildren<ProgressBar>();
			var progressBarR = progressR.GetComponentInChildren<ProgressBar>();

			var textScoreL = progressL.GetComponentInChildren<tk2dTextMesh>();
			var textScoreR = progressR.GetComponentInChildren<tk2dTextMesh>();

			progressBarL.Total = (double)(scoreL + scoreR);
			progressBarR.Total = (double)(scoreL + scoreR);

			for (var i = 0; i <= 20; i++)
			{
				var currentScoreL = scoreL * i / 20;
				var currentScoreR = scoreR * i / 20;

				progressBarL.Current = currentScoreL;
				progressBarR.Current = currentScoreR;
				progressBarL.UpdateProgress();
				progressBarR.UpdateProgress();

				// "#,0" adds group separators in the current culture, such as 12,345, and shows 0
				// rather than an empty string.
				TextMeshUtility.SetText(textScoreL, string.Format("{0:#,0}", currentScoreL), string.Empty);
				TextMeshUtility.SetText(textScoreR, string.Format("{0:#,0}", currentScoreR), string.Empty);

				SoundManager.Instance.PlaySE("160_e_team_point");

				yield return null;
			}

			// The point effects appear only after both counters finish, at the score text
			// positions.
			ShowAddingPoint(m_leftAddPointEffect, textScoreL.transform.position, pointL);
			ShowAddingPoint(m_rightAddPointEffect, textScoreR.transform.position, pointR);

			yield return new WaitForSeconds(0.3f);
		}

		/// <summary>
		/// Counts the flag totals up over the same 21 frames, but plays the tick only when a shown
		/// value changes. For three flags the value steps to 1, 2 and 3 at frames 7, 14 and 20, so
		/// only those frames tick.
		/// </summary>
		private IEnumerator UpdateFlagPoint(GameObject flagL, int scoreL, int pointL, GameObject flagR, int scoreR, int pointR)
		{
			var textScoreL = flagL.GetComponentInChildren<TextMesh>();
			var textScoreR = flagR.GetComponentInChildren<TextMesh>();

			var previousScoreL = 0;
			var previousScoreR = 0;

			for (var i = 0; i <= 20; i++)
			{
				var currentScoreL = scoreL * i / 20;
				var currentScoreR = scoreR * i / 20;

				TextMeshUtility.SetText(
					textScoreL,
					string.Format(GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), currentScoreL),
					string.Empty);
				TextMeshUtility.SetText(
					textScoreR,
					string.Format(GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), currentScoreR),
					string.Empty);

				if (previousScoreL != currentScoreL ||
					previousScoreR != currentScoreR)
				{
					SoundManager.Instance.PlaySE("160_e_team_point");
				}

				previousScoreL = currentScoreL;
				previousScoreR = currentScoreR;

				yield return null;
			}

			ShowAddingPoint(m_leftAddPointEffect, textScoreL.transform.position, pointL);
			ShowAddingPoint(m_rightAddPointEffect, textScoreR.transform.position, pointR);

			yield return new WaitForSeconds(0.3f);
		}

		/// <summary>
		/// Plays the head sound once if either team bought out, grows the flattened row from Awake
		/// to full size and picks each label from the buyout flag. It then waits 21 frames to match
		/// the other rows before showing the point effects.
		/// </summary>
		private IEnumerator UpdateBuyupPoint(GameObject buyoutL, bool isBuyoutL, int pointL, GameObject buyoutR, bool isBuyoutR, int pointR)
		{
			if (isBuyoutL || isBuyoutR)
			{
				SoundManager.Instance.PlaySE("161_e_acquire_head");
			}

			var textFlagL = buyoutL.GetComponentInChildren<TextMesh>();
			var textFlagR = buyoutR.GetComponentInChildren<TextMesh>();

			iTween.ScaleTo(buyoutL, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.ScaleTo(buyoutR, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));

			TextMeshUtility.SetText(textFlagL, !isBuyoutL ? GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT) : GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_BUYOUT), string.Empty);
			TextMeshUtility.SetText(textFlagR, !isBuyoutR ? GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT) : GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_BUYOUT), string.Empty);

			for (var i = 0; i <= 20; i++)
			{
				var currentScoreL = pointL * i / 20;
				var currentScoreR = pointR * i / 20;

				yield return null;
			}

			ShowAddingPoint(m_leftAddPointEffect, textFlagL.transform.position, pointL);
			ShowAddingPoint(m_rightAddPointEffect, textFlagR.transform.position, pointR);

			yield return new WaitForSeconds(0.3f);
		}

		/// <summary>
		/// For 30 frames both totals show random five-digit strings. Then each total punches and
		/// shows its real value.
		/// </summary>
		private IEnumerator UpdateTotalPoint(int leftTotalPoint, int rightTotalPoint)
		{
			var textScoreL = m_teamLTotalScoreText.GetComponent<tk2dTextMesh>();
			var textScoreR = m_teamRTotalScoreText.GetComponent<tk2dTextMesh>();

			for (var i = 0; i < 30; i++)
			{
				// The random value is a string, so "#,0" has no effect and leading zeros stay,
				// giving text such as "04721Pt".
				TextMeshUtility.SetText(textScoreL, string.Format("{0:#,0}Pt", GenerateRandomNumber(5)), string.Empty);
				TextMeshUtility.SetText(textScoreR, string.Format("{0:#,0}Pt", GenerateRandomNumber(5)), string.Empty);

				SoundManager.Instance.PlaySE("160_e_team_point");

				yield return null;
			}

			iTween.PunchScale(m_teamLTotalScoreText, new Vector3(0.4f, 0.4f), 0.5f);
			iTween.PunchScale(m_teamRTotalScoreText, new Vector3(0.4f, 0.4f), 0.5f);

			TextMeshUtility.SetText(textScoreL, string.Format("{0:#,0}Pt", leftTotalPoint), string.Empty);
			TextMeshUtility.SetText(textScoreR, string.Format("{0:#,0}Pt", rightTotalPoint), string.Empty);
		}

		/// <summary>
		/// Range with int bounds excludes the upper bound, so each character is a digit from 0 to
		/// 9.
		/// </summary>
		private string GenerateRandomNumber(int length)
		{
			StringBuilder s = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				s.Append(UnityEngine.Random.Range(0, 10).ToString());
			}
			return s.ToString();
		}

		/// <summary>
		/// Reveals the rows in a fixed order: three progress rows, then flags, then buyout, each
		/// waiting for the previous one. It then hides the shared point effects, runs the total
		/// roll and shows either the draw icon or the win and lose signs.
		/// </summary>
		public IEnumerator AppearResult()
		{
			var leftTeam = FinishTeamMultiModelExtensions.GetLeftTeam(m_finishModel);
			var rightTeam = FinishTeamMultiModelExtensions.GetRightTeam(m_finishModel);

			yield return StartCoroutine(UpdateProgress(m_teamLScore[0], leftTeam.population, leftTeam.populationPoint, m_teamRScore[0], rightTeam.population, rightTeam.populationPoint));
			yield return StartCoroutine(UpdateProgress(m_teamLScore[1], leftTeam.coin, leftTeam.coinPoint, m_teamRScore[1], rightTeam.coin, rightTeam.coinPoint));
			yield return StartCoroutine(UpdateProgress(m_teamLScore[2], leftTeam.area, leftTeam.areaPoint, m_teamRScore[2], rightTeam.area, rightTeam.areaPoint));

			yield return StartCoroutine(UpdateFlagPoint(m_teamLScore[3], leftTeam.flag, leftTeam.flagPoint, m_teamRScore[3], rightTeam.flag, rightTeam.flagPoint));

			yield return StartCoroutine(UpdateBuyupPoint(m_teamLScore[4], leftTeam.buyUpHeadOffice, leftTeam.buyUpHeadOfficePoint, m_teamRScore[4], rightTeam.buyUpHeadOffice, rightTeam.buyUpHeadOfficePoint));

			yield return new WaitForSeconds(0.5f);

			// The point effects still show the last row's value, so they are hidden before the
			// totals roll.
			m_leftAddPointEffect.gameObject.SetActive(false);
			m_rightAddPointEffect.gameObject.SetActive(false);

			yield return StartCoroutine(UpdateTotalPoint(leftTeam.totalPoint, rightTeam.totalPoint));

			yield return new WaitForSeconds(0.1f);

			SoundManager.Instance.PlaySE("056_e_build_ex");

			// On a draw both teams play "thinking", and the draw icon drops from double size with
			// a bounce.
			if (FinishTeamMultiModelExtensions.IsDraw(this.m_finishModel))
			{
				m_leftTeamAnim = "thinking";
				m_rightTeamAnim = "thinking";

				m_drawIcon.transform.localScale = new Vector3(2, 2);

				iTween.ScaleTo(m_drawIcon, iTween.Hash("scale", Vector3.one, "time", 0.8f, "easetype", iTween.EaseType.easeOutBounce));

				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				GameObject winSign;
				GameObject loseSign;

				// When the result is not a draw and the left team did not win, the right team is
				// treated as the winner.
				if (FinishTeamMultiModelExtensions.IsLeftTeamWin(this.m_finishModel))
				{
					winSign = m_teamLWinLose;
					loseSign = m_teamRWinLose;
				}
				else
				{
					winSign = m_teamRWinLose;
					loseSign = m_teamLWinLose;
				}

				// Both signs start at double size and shrink to one together; only their later
				// treatment differs.
				winSign.gameObject.transform.localScale = new Vector3(2, 2);

				iTween.ScaleTo(winSign, iTween.Hash("scale", Vector3.one, "time", 0.5f));

				loseSign.gameObject.transform.localScale = new Vector3(2, 2);
				iTween.ScaleTo(loseSign, iTween.Hash("scale", Vector3.one, "time", 0.5f));

				yield return new WaitForSeconds(0.5f);

				m_leftTeamAnim = FinishTeamMultiModelExtensions.IsLeftTeamWin(this.m_finishModel) ? "jump" : "thinking";
				m_rightTeamAnim = FinishTeamMultiModelExtensions.IsLeftTeamWin(this.m_finishModel) ? "thinking" : "jump";

				// The halo moves to the winning sign at z -1 and grows from the zero scale set in
				// Awake. The winner's sign keeps punching in a loop, and the loser's sign tilts 6
				// degrees after a one-second delay.
				halo.transform.position = winSign.transform.position;
				iTween.PunchScale(winSign, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 1f), "time", 1.0f, "loopType", "loop"));
				iTween.RotateTo(loseSign, iTween.Hash("z", 6, "time", 0.5f, "delay", 1f, "easetype", iTween.EaseType.easeOutBounce));
				halo.transform.SetZ(-1.0f);
				iTween.ScaleTo(halo, iTween.Hash("scale", new Vector3(2f, 2f, 1f), "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad));
			}
		}

		/// <summary>
		/// Slides the title and result root out to the left, drops the team models to y -200 and,
		/// after half a second, slides in the personal result and reward roots. It then reveals
		/// each personal result, pops in the total and finally animates any reward bonus.
		/// </summary>
		public IEnumerator AppearReward()
		{
			iTween.MoveTo(titleLogo, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(m_resultRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));

			iTween.MoveTo(m_leftTeam, iTween.Hash("position", new Vector3(0, -200, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
			iTween.MoveTo(m_rightTeam, iTween.Hash("position", new Vector3(0, -200, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));

			iTween.MoveTo(m_personalResultRoot, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutQuad));
			iTween.MoveTo(m_rewardRoot, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

			yield return new WaitForSeconds(1.5f);

			// Inactive entries are skipped, so only shown results get a pop and sound, 0.2 seconds
			// apart.
			var objs = m_personalResults;
			for (var i = 0; i < objs.Length; i++)
			{
				var obj = objs[i];
				if (!obj.activeInHierarchy)
				{
					continue;
				}

				iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
				SoundManager.Instance.PlaySE("118_e_pvp_result_mob");

				yield return new WaitForSeconds(0.2f);
			}

			yield return new WaitForSeconds(1.0f);

			// Starts at five times its size and shrinks to one, which reads as a stamp.
			m_personalTotalResult.transform.localScale = new Vector3(5, 5);
			iTween.ScaleTo(m_personalTotalResult, iTween.Hash("scale", Vector3.one, "time", 0.5f));

			var particle = m_personalTotalResult.GetComponentInChildren<ParticleRenderer>();
			if(particle != null)
			particle.enabled = true;

			// Overall rank 0 or 1 gives "thinking", 2 or 3 gives "idle" and 4 or more gives
			// "jump"; for example rank 3 is "idle". Update applies the name on the next frame.
			m_playerAnim = this.m_finishModel.overallRank < 2 ? "thinking" : this.m_finishModel.overallRank < 4 ? "idle" : "jump";
			SoundManager.Instance.PlaySE("056_e_build_ex");

			yield return new WaitForSeconds(1.5f);

			// The loop counts rewards but reads battleRewards at the same index, so both lists
			// must line up and battleRewards must be at least as long.
			for (var i = 0; i < m_finishModel.rewards.Count; i++)
			{
				var battleRewardModel = m_finishModel.battleRewards[i];
				// The rate is truncated to int, and a rate of 100 means no bonus, so that slot is
				// left alone. A rate of 150 shows an extra 50.
				if ((int)battleRewardModel.rate == 100)
				{
					continue;
				}

				pvpRewards[i].ShowAddionalPoint((int)battleRewardModel.rate - 100);
				iTween.PunchScale(pvpRewards[i].num.gameObject, new Vector3(0.4f, 0.4f, 1f), 0.5f);
			}

			yield return new WaitForSeconds(0.2f);

			// Over 16 frames (j from 0 to 15) each boosted slot is set up again with a growing
			// share of its extra value. An offset of 30 shows 10 at j 5 and the full 30 at j 15.
			for (var j = 0; j <= 15; j++)
			{
				for (var i = 0; i < m_finishModel.rewards.Count; i++)
				{
					var battleRewardModel = m_finishModel.battleRewards[i];
					if ((int)battleRewardModel.rate == 100)
					{
						continue;
					}

					var currentOffSetPoint = BattleRewardModelExtensions.GetExtraValueOffset(battleRewardModel) * j / 15;
					pvpRewards[i].Setup(battleRewardModel.reward, currentOffSetPoint);
					SoundManager.Instance.PlaySE("160_e_team_point");
				}
				yield return null;
			}
		}

		/// <summary>
		/// Keeps the callback, slides the personal and reward roots out to the left, then slides
		/// the rating panel in after half a second. When that tween ends, iTween calls
		/// OnCompleteAppearRating on this object by name.
		/// </summary>
		public void RemoveRewardAndAppearRate(System.Action callback)
		{
			prizeCallback = callback;
			iTween.MoveTo(m_personalResultRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(m_rewardRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(m_rateRoot.gameObject, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "oncomplete", "OnCompleteAppearRating", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutQuad));
		}

		/// <summary>
		/// Reached only by name through the iTween completion message, so renaming it breaks the
		/// rating step.
		/// </summary>
		void OnCompleteAppearRating()
		{
			m_rateRoot.Play(prizeCallback);
		}

		public void AppearButtons()
		{
			// Both buttons grow from the zero scale set in Awake.
			iTween.ScaleTo(m_buttonOk, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.ScaleTo(m_buttonInfo, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
		}

		/// <summary>
		/// Reapplies the three animation names every frame, so the coroutines only need to change a
		/// field to switch a model's animation.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			PlayVisitorAnime(m_playerModel, m_playerAnim);
			PlayVisitorAnime(m_leftTeam, m_leftTeamAnim);
			PlayVisitorAnime(m_rightTeam, m_rightTeamAnim);
		}

		/// <summary>
		/// Play is called only when layer 0 is not already in the named state, so a running
		/// animation is not restarted every frame. Every Animator under the object gets the same
		/// name.
		/// </summary>
		private void PlayVisitorAnime(GameObject obj, string animeName)
		{
			var animator = obj.GetComponentsInChildren<Animator>();
			for (int i = 0; i < animator.Length; i++)
			{
				if (animator[i].GetCurrentAnimatorStateInfo(0).IsName(animeName))
				{
					continue;
				}

				animator[i].Play(animeName);
			}
		}

		/// <summary>
		/// Disposes the bound view model only when it is a ResultPodiumViewModel; if there is no
		/// binding context or the view model is another type, it does nothing.
		/// </summary>
		public void Cleanup()
		{
			var bindingContext = GetComponent<BindingContext>();
			if (bindingContext == null)
			{
				return;
			}

			var viewModel = bindingContext.viewModel as ResultPodiumViewModel;
			if (viewModel == null)
			{
				return;
			}

			viewModel.Dispose();
		}
	}
}
