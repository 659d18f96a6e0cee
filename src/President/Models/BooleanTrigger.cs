/*
 * Wraps a bool and calls a callback only when a newly set value differs from the stored one, with
 * the first Set always counting as a change.
 */
using UnityEngine;
using System;

namespace President.Models
{
	// ブール値の要素を格納するクラスです。
	// 新しい値を格納する際は前の値と比較した後に代入を行います。
	// また、値が変わった時にactionを実行します。
	public class BooleanTrigger {
		//--------------------------------------
		// 共通メソッド
		//--------------------------------------
	
		public BooleanTrigger() {}
		public BooleanTrigger (Action<bool> action, bool value = false) {
			m_action = action;
			m_value = value;
		}
	

		//---------------------------------------
		// プロパティ
		//---------------------------------------

		public bool value {get {
				return m_value;
		}}

		public void Set (bool val) {
			// m_hasValue makes the first Set fire even when it equals the initial value: a trigger
			// constructed with false still calls the action on Set(false).
			bool changed = !m_hasValue || val != this.value;
			m_value = val;
			m_hasValue = true;
			// The value is stored before the action runs, so the callback also sees the new value
			// through value.
			if (changed && m_action != null) m_action (val);
		}



		//----------------------------------------
		// 防御的プログラミング
		//----------------------------------------
		bool m_hasValue;

		//----------------------------------------
		// 変数宣言
		//----------------------------------------
		bool m_value;
		Action<bool> m_action;
		//--------------------------------------
		// 演算子オーバーライド
		//--------------------------------------
		
		public static implicit operator bool (BooleanTrigger trigger) { return trigger.value; }
	}
}
