/*
 * Plays back a recorded match with the UI locked. EnterImpl builds a runner from the replay
 * login's actions and installs a manual time provider starting at the runner's start time. Proc
 * steps the runner across the whole match and moves the clock after each step, then starts single
 * play. LeaveImpl unlocks the UI, cleans up attackers and removes the provider.
 */
using System;
using System.Collections;

using President.Models;


namespace President
{
	namespace App
	{
		namespace MainStates
		{
			// リプレイ対戦を行うmain-state
			// mainにアロケートされて、インスタンス化され、遷移される
			public class ReplayState : Base
			{
				// アクションランナー
				private _ActionRunner m_runner;
				// タイムプロバイダ
				private ManualTimeProvider m_timeProvider;

				public ReplayState() : base() {}

				override protected void EnterImpl()
				{
					// リプレイ対戦モードに入る
					// 一通りの情報とアクション対戦時間を保持したランナーを作る
					var loginModel = manager.currentLoginModel as ReplayLoginModel;
					// Requires the current login model to be a ReplayLoginModel, since any other
					// type gives null here.
					m_runner = new _ActionRunner(Session.current, loginModel.actions);
					// 時間を進めるためのタイムプロバイダを作る
					m_timeProvider = new ManualTimeProvider(m_runner.startAt, TimeProvider.authorizedProvider);
					// デフォルトのプロバイダを切り替える
					TimeProvider.SetDefaultProvider(m_timeProvider);
					// 標準のコルーチンを開始する
					StartCoroutine(Proc());
					// ゲームUIを操作不能にする
					GameUI.Instance.Lock();
				}

				// 各対戦の処理
				private IEnumerator Proc()
				{
					// 対戦内容を1倍速で進める
					yield return StartCoroutine(ForwardActions(1.0, (m_runner.endAt - m_runner.startAt).TotalSeconds));

					// 停止する
					StopAllCoroutines();

					// メインステートに戻る
					manager.SinglePlayStart(null);
				}

				/// <summary>
				/// Called with rate 1.0 and the match length: if endAt is 180 seconds after
				/// startAt, time is 180. Game time follows the runner after each yielded step.
				/// </summary>
				private IEnumerator ForwardActions(double rate, double time)
				{
					// アクションを進める
					var actions = m_runner.Forward(rate, time);
					while (actions.MoveNext()) {
						yield return actions.Current;
						// タイムプロバイダに予約時間を渡す
						m_timeProvider.SetTime(m_runner.current);
					}
				}

				override protected void LeaveImpl()
				{
					// 操作可能
					GameUI.Instance.Unlock();
					// アタッカーのお掃除
					Singleton<AttackerController>.I.CleanUp();
					// 標準のプロバイダを開放する
					TimeProvider.UnsetDefaultProvider();
				}
			}
		}
	}
}
