/*
 * After processing, raises the user's attacker levels. For each attacker item produced by the
 * user's own producing buildings, the attacker is levelled up to the item's level whenever the
 * user's current level for it is lower.
 */
using UnityEngine;
using Core;
using President.Models.Defs;

namespace President.Models.Future
{
	public class AttackerLevelUpProcessor : PostProcessor, IProxyableCalculator
	{
	    protected UserModel m_user;

        /// <summary>
        /// Setup must run before PostProcess, which reads m_user.
        /// </summary>
        public virtual void Setup(UserModel user)
        {
            m_user = user;
        }

        protected override void PostProcess()
		{
			var myBuildings = m_user.buildings.producingAttackerBuildings[m_user];
			foreach (var myBuilding in myBuildings)
			{
			    foreach (var productItem in myBuilding.GetProductItems())
			    {
    				if (productItem.item.isAttacker == false)
    					continue;
    					
    				var attackerRef = (productItem.item as SpecialistItemDef).attacker.Reference;
    				
    				var myLevel = m_user.GetAttackerLevel(attackerRef);
    				if (myLevel.level < productItem.level)
    				{
    					AttackerLevelUpExtensions.LevelUpAttacker(m_user, attackerRef, productItem.level, myBuilding);
    				}
    			}
			}
		}
	}
}
