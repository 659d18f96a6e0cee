/*
 * Keeps the player's birth date, storing it in PlayerPrefs as the DateTime.ToBinary value written
 * as a decimal string, and drives a small state machine that obtains it. The constructor enters
 * the Base state; GetAge then enters ConfirmState when no valid date is known, or ValidatedState
 * otherwise, and hands the caller's callback to the new state through a lambda that calls
 * SetCallback. The age getter loads the stored value on first use whenever the in-memory field is
 * not valid, so SetAge must keep the field and PlayerPrefs in step.
 */
using UnityEngine;
using System;
using System.Text;
using Core;

namespace President
{
	/// <summary>
	/// 年齢確認管理
	/// </summary>
	public class AgeVerification : IHasStateHolder
	{
		#region static member

		/// <summary>
		/// PlayerPrefs key that SetAge writes and the age getter reads back.
		/// </summary>
		const string KEY = "AGE_VERFICATION_KEY";
		#endregion	// static member

		#region member

		/// <summary>
		/// 保存されている年齢
		/// </summary>
		protected DateTime m_age;

		/// <summary>
		/// ステート保持クラス
		/// </summary>
		StateHolder m_stateHolder = new StateHolder();

		#endregion	// member

		#region constructor
		
		public AgeVerification()
		{
			// Puts the holder into the Base state, so GetAge has a current state to call Enter on.
			this.Refrash();
		}

		#endregion	// constructor

		#region properties
		/// <summary>
		/// 年齢
		/// </summary>
		public DateTime age
		{
			get
			{
				// Reads PlayerPrefs only while the field is not valid and the key exists; with no
				// key, the field's current value is returned unchanged.
				if (!m_age.IsValid() &&
					UnityEngine.PlayerPrefs.HasKey(KEY))
				{
					// Reverses SetAge: the string is parsed with Convert.ToInt64 and passed to
					// DateTime.FromBinary. A stored string that is not a whole number makes
					// Convert.ToInt64 throw FormatException.
					m_age = DateTime.FromBinary( System.Convert.ToInt64( UnityEngine.PlayerPrefs.GetString( KEY ) ) );
				}
				return m_age;
			}
		}

		/// <summary>
		/// 年齢が有効な値かどうか
		/// </summary>
		public bool isValid
		{
			get
			{
				return age.IsValid();
			}
		}
		#endregion	// properties

		#region methods
		/// <summary>
		/// ステートに入る
		/// </summary>
		public void Refrash()
		{
			this.LState().Enter<AgeVerficationStates.Base>();
		}
		
		/// <summary>
		/// 年齢取得
		/// </summary>
		/// <param name="callback">はいった場合、ならば取得したときのdelegete</param>
		public void GetAge(System.Action<DateTime> callback)
		{
			// まだ入ってない場合
			if (!this.isValid)
			{
				// 確認を行う状態へ
				this.currentState.Enter<AgeVerficationStates.ConfirmState>( ( x ) => x.SetCallback( callback ) );
			}
			else
			{
				// 検証済みの状態へ
				this.currentState.Enter<AgeVerficationStates.ValidatedState>( ( x ) => x.SetCallback( callback ) );
			}
		}

		/// <summary>
		/// 年齢記録
		/// </summary>
		public void SetAge( DateTime time )
		{
			// ToBinary packs the ticks together with the Kind, so FromBinary in the getter
			// rebuilds the same DateTime.
			UnityEngine.PlayerPrefs.SetString(KEY, time.ToBinary().ToString());
			m_age = time;
		}
		#endregion	// methods

		#region private methods
		
		/// <summary>
		/// 現在のステート
		/// </summary>
		protected AgeVerficationStates.Base currentState
		{
			// The as cast yields null when the current state is not an AgeVerficationStates.Base.
			get { return this.GetCurrentLState() as AgeVerficationStates.Base; }
		}

		#endregion	// private methods

		#region IHasStateHolder
		IStateHolder IHasStateHolder.GetStateHolder() { return m_stateHolder; }
		#endregion	// IHasStateHolder
	}
}
