/*
 * Turns a price into a sequence of badges in a fixed order: coin, then gold, then battle point,
 * then one badge per item. Each badge is colored from the master definition's common colors.
 * Currency badges appear only for positive amounts, while every item in the price gets a badge
 * showing its count, and all item badges share the same icon.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using Core;

namespace President.ViewModels
{
	public class ShootingResourceViewModel : ViewModel
	{
        readonly PriceModel m_price;
        public ShootingResourceViewModel(PriceModel price)
        {
            m_price = price;
        }
	
        public IEnumerable<ViewModel> elements
        {
            get
            {
                // The loop with its switch fixes the output order. Enumeration is lazy, so the
                // price is read when the sequence is iterated, not at construction.
                for(int i=0; i<4; i++)
                {
                    switch(i)
                    {
                        case 0:
                            if(m_price.coin > 0)
                            {
                                yield return new BadgeViewModel(m_price.coin, GetCoinIcon(), Def<MasterDef>.Get().common.coinColor);
                            }
                            break;
                        case 1:
                            if(m_price.gold > 0)
                            {
                                yield return new BadgeViewModel(m_price.gold, GetGoldIcon(), Def<MasterDef>.Get().common.goldColor);
                            }
                            break;
                        case 2:
                            if(m_price.point > 0)
                            {
                                yield return new BadgeViewModel(m_price.point, GetBattlePointIcon(), Def<MasterDef>.Get().common.battlePointColor);
                            }
                            break;
                        case 3:
                            // Item counts are not filtered, so a zero count still yields a badge,
                            // and a negative one would show in red through BadgeViewModel.
                            foreach(var item in m_price.items)
                            {
								yield return new BadgeViewModel(item.count, GetDevelopPointIcon(), Def<MasterDef>.Get().common.developPointColor);
                            }
                            break;
                    }
                }
            }
        }

        SpriteRepresentation GetCoinIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
        }

        SpriteRepresentation GetGoldIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
        }

        SpriteRepresentation GetBattlePointIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
        }

        /// <summary>
        /// Unlike the three currency icons, which come from the UI sprite source, this icon comes
        /// from the Item source.
        /// </summary>
        SpriteRepresentation GetDevelopPointIcon()
        {
            return SpriteRepresentation.Item("CB_UI_Icon_Product070_A_001");
        }
    }
}
