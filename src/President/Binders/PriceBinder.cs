/*
 * Shows a bound price as either a coin amount or a gold amount, switching between the matching
 * icons.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

namespace President.Binders{
	public class PriceBinder : Binder {
		#region Serialize Fields
		
		[SerializeField] string m_targetPath;
		[SerializeField] GameObject m_coinIcon;
		[SerializeField] GameObject m_goldIcon;
		[SerializeField] private TextMesh m_label;
		
		#endregion
		
		#region implemnts Binder abstract
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		public override void Refresh(){
			var value = GetValue<PriceModel>(m_targetPath);

			// Coin wins whenever it is above zero after conversion to int. Otherwise the gold icon
			// and gold amount are shown, including when both are zero.
			if((int)value.coin > 0)
			{
				m_coinIcon.SetActive(true);
				m_goldIcon.SetActive(false);
				// The label is optional. The icons are switched even when no label is set.
				if(m_label){
                    TextMeshUtility.SetText(m_label, value.coin.ToString());
                }
			}
			else
			{
				m_coinIcon.SetActive(false);
				m_goldIcon.SetActive(true);
				if(m_label){
					TextMeshUtility.SetText(m_label, value.gold.ToString());
				}
			}
		}
		#endregion
	}
}
