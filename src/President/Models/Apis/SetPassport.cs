/*
 * Posts the chosen passport model ID together with two variation numbers, one for cloth and one
 * for skin, and expects no response data (None).
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/users/passport")]
	public class SetPassport : Api<None>
	{
        [PostParam("passportId", "選択しているモデルID")]
        protected int m_model;

        [PostParam("clothVariationNum", "選択しているカラーの種類")]
        protected int m_color;

        [PostParam("skinVariationNum", "選択しているカラーの種類")]
        protected int m_colorSkin;

        /// <summary>
        /// The arguments map in order: model to passportId, color to clothVariationNum, and
        /// colorSkin to skinVariationNum.
        /// </summary>
        public SetPassport(int model, int color, int colorSkin) {
            this.m_model = model;
            this.m_color = color;
            this.m_colorSkin = colorSkin;
        }
    }
}
