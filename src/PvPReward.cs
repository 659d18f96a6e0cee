/*
 * Shows one PvP reward: an icon from the reward model and an amount that depends on the reward
 * type, raised by valueOffset. A reward of any other type gets only its icon. ShowAddionalPoint
 * reveals a signed percentage bonus that slides upward.
 */
using UnityEngine;

using President;
using President.Models;

public class PvPReward : MonoBehaviour
{
		[SerializeField]
		private tk2dSprite icon;
		[SerializeField]
		public tk2dTextMesh num;
		[SerializeField]
		private tk2dTextMesh additionalPoint;
		
		public void Setup (Reward model, int valueOffset = 0)
		{
				President.tk2dSpriteExtensions.SetSprite (icon, model.GetIcon (), false, 0f, false);
		
				if (model is CoinReward) {
						// "#,0" adds thousands separators, so a value of 12345 shows as "12,345".
						num.text = (((CoinReward)model).value + valueOffset).ToString ("#,0");
				} else if (model is GoldReward) {
						num.text = (((GoldReward)model).value + valueOffset).ToString ("#,0");
				} else if (model is BattlePointReward) {
						num.text = (((BattlePointReward)model).value + valueOffset).ToString ("#,0");
				} else if (model is DevelopmentPointReward) {
						// Development point and item icons are scaled to 50 and moved to local y
						// -25, and their amounts have no separators.
						icon.scale = Vector3.one * 50;
						icon.transform.localPosition = new Vector3 (icon.transform.localPosition.x, -25, icon.transform.localPosition.z);
						num.text = (((DevelopmentPointReward)model).value + valueOffset).ToString ();
				} else if (model is ItemReward) {
						icon.scale = Vector3.one * 50;
						icon.transform.localPosition = new Vector3 (icon.transform.localPosition.x, -25, icon.transform.localPosition.z);
						num.text = (((ItemReward)model).value + valueOffset).ToString ();
				} else if (model is BuildingReward) {
						icon.scale = Vector3.one * 40;
						icon.transform.localPosition = new Vector3 (icon.transform.localPosition.x, -20, icon.transform.localPosition.z); 
						int val = (int)((BuildingReward)model).value + valueOffset;
						// A building amount is shown only when above 1; otherwise the number
						// object is hidden, so a single building shows just its icon.
						if (val > 1) {
								num.text = val.ToString ();
						} else {
								num.gameObject.SetActive (false);
						}
				}
		}
		
		public void ShowAddionalPoint (int point)
		{
				if (additionalPoint != null) {
						additionalPoint.gameObject.SetActive (true);
						// Only a non-negative value gets a "+" because negatives already carry a
						// minus: 15 gives "+15%" in green, -5 gives "-5%" in red, and 0 gives
						// "+0%" in green.
						TextMeshUtility.SetText (additionalPoint, (point < 0 ? string.Empty : "+") + point + "%", string.Empty);
						additionalPoint.color = point < 0 ? Color.red : Color.green;
						// Tweens to local y 45 (450 / 10) over half a second with ease-out.
						iTween.MoveTo (
				additionalPoint.gameObject, 
				iTween.Hash (
					"y", 450 / 10.0f,
					"islocal", true,
					"time", 0.5f,
					"easeType", iTween.EaseType.easeOutQuad));
				}
		}
}
