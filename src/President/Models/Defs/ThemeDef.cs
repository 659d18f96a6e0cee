/*
 * Treats every theme definition as coming from the gacha except the one whose id is 1.
 */
using President.App;
using UnityEngine;
using System.Linq.Expressions;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class ThemeDef : Def<ThemeDef>
    {
		/**
		 * @brief ガチャ産のテーマか判定する
		 */
		public bool isGachaTheme {
			get { return !(id == 1); }
		}
    }
}
