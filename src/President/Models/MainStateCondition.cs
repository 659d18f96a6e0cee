/*
 * Condition for ConditionType.MAIN_STATE that is 1 when the current state of the App.Main state
 * machine has exactly the type named by the "state" entry under President.App.MainStates, and 0
 * otherwise. Deserialize stores that name and the inherited id, value and incrementable fields.
 * The name is resolved to a type again on every GetCurrentValue call.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.MAIN_STATE)]
	public class MainStateCondition : TargetUserCondtion, IStaticSerializable
	{
		/// <summary>
		/// The short class name of a main state, combined with the namespace prefix in
		/// GetCurrentValue.
		/// </summary>
		[SerializableField("state")]
		protected string m_name;
		
		public MainStateCondition ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			Dictionary<string, object> dic = o as Dictionary<string, object>;
			object val = null; 
			// Unlike the optional keys below, "state" is read with the indexer, so an entry
			// without it throws KeyNotFoundException.
			val = dic["state"];
			// A plain string is stored as is. Any other value goes through
			// ObjSerializer.DeserializeImpl for conversion to string.
			m_name = ((val is string) ? (val as string) : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), val));
			if (dic.TryGetValue ("id", out val)) {
				id = Convert.ToInt32 (val);
			}
			if (dic.TryGetValue ("value", out val)) {
				m_value = new XorInt (Convert.ToInt32 (val), ctx);
			}
			if (dic.TryGetValue ("incrementable", out val)) {
				incrementable = Convert.ToBoolean (val);
			}
		}
		#endregion
		
		public string name {
			get { return m_name; }
		}
		
		public override string GetDescription ()
		{
			return string.Empty;
		}
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Present01_A_001");
		}
		public override int GetCurrentValue (UserModel user)
		{
			// For example, a state of "Title" resolves the type "President.App.MainStates.Title".
			// The comparison uses the exact runtime type, so a subclass of the named state does
			// not match.
			var type = TypeExtensions.GetType("President.App.MainStates." + name);
						if( Core.StateMachineExtensions.GetCurrentState<App.Main>(App.Main.Instance).GetType() == type ){
							return 1;
						}else {
							return 0;
						}
		}
	}
}
