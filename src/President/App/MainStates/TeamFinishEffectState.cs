/*
 * Plays the team battle finish effect only when the session ended by buyout, otherwise moving
 * straight to ResultTeamMultiState. The effect waits 1.5 s, places the logo at the center anchor,
 * plays a sound and its animation, waits 0.5 s more and then enters the result state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Apis;

namespace President.App.MainStates
{
	//チーム対戦のフィニッシュ演出のみを行うstate
	public class TeamFinishEffectState : PlayingState
	{
	    //フィニッシュ演出のアニメーション
		GameObject m_logo;
		
		public TeamFinishEffectState(){
		
		}
		
	    //演出を開始
		protected override void EnterImpl()
		{
			//もし買い取り一括破壊以外だったら飛ばしちゃえ
			if( !Session.current.finishByBuyout ){
			    Enter<ResultTeamMultiState>();
				return;
			}
			
			StartCoroutine( ShowBuyoutEffect() );

		}

		/// <summary>
		/// Destroys the logo on leaving by either path; on the skip path it was never created.
		/// </summary>
		protected override void LeaveImpl()
		{
			if(m_logo != null ){
				GameObject.Destroy(m_logo);
			}
		}

	    public override void OnBack()
	    {
		}
		
		//一定時間後に演出終了
		IEnumerator ShowBuyoutEffect(){
			
			yield return new WaitForSeconds(1.5f);
			
			m_logo = (GameObject)GameObject.Instantiate( Resources.Load("Effects/BuyoutHeadOffice") );
			// Parented under the center anchor with a reset local transform, so it shows centered
			// at its prefab size.
			m_logo.transform.parent = GameUI.Instance.Anchors.Center.transform;
			m_logo.transform.localPosition = new Vector3(0,0,0);
			m_logo.transform.localRotation = Quaternion.identity;
			m_logo.transform.localScale = new Vector3(1, 1, 1);
			
			Singleton<SoundManager>.Instance.PlaySE("021_e_pvp_finish");
			
			//アニメーション再生
			Animation anim = m_logo.GetComponent<Animation>();
			anim.Play();
			
			// Polls each frame until the logo's animation stops.
			while( anim.isPlaying ){
				yield return null;
			}
			
			yield return new WaitForSeconds(0.5f);
			
			Enter<ResultTeamMultiState>();
		}
	}
}
