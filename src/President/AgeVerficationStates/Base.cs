using UnityEngine;
using System;

/// <summary>
/// 年齢確認関連
/// </summary>
namespace President.AgeVerficationStates
{
	/// <summary>
	/// 基本ステート
	/// </summary>
	public class Base : LightWeightState<AgeVerification>
	{
		public Base()
		{
		}

		/// <summary>
		/// AgeValificationクラス
		/// </summary>
		protected AgeVerification controller
		{
			get
			{
				return manager;
			}
		}

		/// <summary>
		/// 年齢決定時に呼ばれる
		/// </summary>
		protected System.Action<DateTime> OnAge = delegate(DateTime x) { };

		/// <summary>
		/// コールバックセッティング
		/// </summary>
		/// <param name="callback">コールバック</param>
		public void SetCallback( System.Action<DateTime> callback )
		{
			// Callbacks are added with +=, not replaced, so every callback set before OnAge fires
			// receives the date.
			OnAge += callback;
		}

		/// <summary>
		/// ステートから離れるときにコールバックを破棄する
		/// </summary>
		public override void Leave()
		{
			// Sets OnAge to null on leave so a later entry cannot fire old callbacks. OnAge must
			// not be invoked after this.
			OnAge = null;
		}
	}

	/// <summary>
	/// 年齢確認中のステート
	/// </summary>
	public class ConfirmState : Base
	{
		#region member

		/// <summary>
		/// 表示しているパネル
		/// </summary>
		Panel m_panel = new Panel();

		#endregion	// member

		#region constructor
		
		public ConfirmState()
		{
		}

		#endregion	// constructor
		
		#region methods

		/// <summary>
		/// ステートに入ったときに呼ばれる
		/// </summary>
		protected override void EnterImpl()
		{
			// Input is the callback the age input screen calls with the chosen date.
			GameUI.Instance.ShowAgeInput( this.Input );

			base.EnterImpl();
		}

		/// <summary>
		/// ステートから離れるときに呼ばれる
		/// </summary>
		protected override void LeaveImpl()
		{
			// m_panel starts as an empty Panel, so Hide has an object even if the confirmation was
			// never shown.
			m_panel.Hide();
		}

		/// <summary>
		/// 年齢入力完了時
		/// </summary>
		/// <param name="time">年齢</param>
		public void Input(DateTime time)
		{
			// The date is only shown for confirmation here. It is stored only when the confirm
			// delegate runs.
			m_panel = GameUI.Instance.ShowAgeConfirm(time, delegate()
			{
				this.SetAge( time );
			} );
		}

		/// <summary>
		/// 年齢決定
		/// </summary>
		/// <param name="age">年齢</param>
		public void SetAge(DateTime age)
		{
			// Store first so isValid is already true inside callbacks. Invoke before Enter,
			// because leaving this state sets OnAge to null.
			this.manager.SetAge( age );
			this.OnAge.Invoke( age );
			this.Enter<ValidatedState>();
		}		
		#endregion	// methods
	}

	/// <summary>
	/// 検証済みのステート
	/// </summary>
	public class ValidatedState : Base
	{

		#region constructor
		
		public ValidatedState()
		{
		}

		#endregion	// constructor
		
		#region methods
		protected override void EnterImpl()
		{
			// The date is already known, so callbacks fire at once with the stored value and no
			// input screen is shown.
			this.OnAge.Invoke( manager.age );
			base.EnterImpl();
		}
		#endregion	// methods
	}
}
