/*
 * Presents a building's upgrade to its next level: the cost in coin, battle points, time and
 * items, plus a rotating description of new passive skills. The constructor looks up the next
 * level's parameter def once and builds one RankUpTabViewModel for each item in its price. Every
 * cost property reads that def, while current amounts are read from the user.
 */
using System.Collections.Generic;
using President.Models.Defs;
using ViewModel = President.ViewModels.ViewModel;
using SpriteRepresentation = President.SpriteRepresentation;
using President.Models;

namespace President.ViewModels
{
	public class LevelUpViewModel : ViewModel
	{
		public Command OnClose;
		public Command OnClickUpgrade;
		public Command OnClickInfo;

		public LevelUpViewModel( BuildingModel building, UserModel user )
		{
			m_beforeBuilding = building;
			m_user = user;
			// Next-level def; every after-level and cost property reads it.
			m_afterBuildingDef = BuildingParameterDef.GetNext(building.buildingParam);
			parameters = new List<LevelUpParameterViewModel>();
			attackers = new List<AttackerLevelUpParameterViewModel>();
			needItemLists = new List<RankUpTabViewModel>();
			foreach ( var item in m_afterBuildingDef.levelUpPrice.items ) {
				needItemLists.Add( new RankUpTabViewModel( item, building, user, true ) );
			}
		}
		
		public int beforeLevel { get{ return m_beforeBuilding.level; } }
		public int afterLevel { get{ return m_afterBuildingDef.level; } }
		/// <summary>
		/// True when the upgrade reaches the building's maximum level.
		/// </summary>
		public bool isAfterLevelMax { get{ return m_afterBuildingDef.level == m_beforeBuilding.GetMaxLevel(); } }
		
		protected List<LevelUpParameterViewModel> parameters { get; private set; }
		protected List<AttackerLevelUpParameterViewModel> attackers { get; private set; }
		
		BuildingModel m_beforeBuilding;
		BuildingParameterDef m_afterBuildingDef;
		public int currentCoin { get{ return m_user.coin; } }
		public int needCoin { get{ return ( int )m_afterBuildingDef.levelUpPrice.coin; } }
		public string needTime
		{
			get
			{
				ScalableTimeSpan tspan = m_afterBuildingDef.GetNeedTime();
				return LanguageHelper.FormatTimeSpan( tspan, 3 );
			}
		}
		/// <summary>
		/// The point requirement is shown only when the point price is positive.
		/// </summary>
		public bool reqPoint { get{ return ( int )m_afterBuildingDef.levelUpPrice.point > 0; } }
		public int needPoint { get{ return ( int )m_afterBuildingDef.levelUpPrice.point; } }
		/// <summary>
		/// The item requirement is shown when the next level's price lists any items.
		/// </summary>
		public bool reqItem { get{ return needItemLists.Count != 0; } }
		
		int m_skillIndex;
		/// <summary>
		/// hasNewSkill stays false while this list is null.
		/// </summary>
		List<BuildingPassiveSkill> m_nextSkills;
		public bool hasNewSkill { get{ return m_nextSkills != null && m_nextSkills.Count > 0; } }
		public string newSkillDescription { get{ return hasNewSkill ? m_nextSkills[ m_skillIndex ].GetSkillDescription() : string.Empty; } }

		public void UpdateSkillDesc()
		{
			if ( !hasNewSkill ) return;
			
			// Cycles through the skills; with 3 skills the index goes 0, 1, 2, 0.
			m_skillIndex = ( m_skillIndex + 1 ) % m_nextSkills.Count;
			SetDirty();
		}
		
		
		public string buildingName{ get{ return m_beforeBuilding.def.name; } }
		public SpriteRepresentation buildingSprite { get{ return m_beforeBuilding.def.icon; } }
		public List<RankUpTabViewModel> needItemLists { get; private set; }

		public bool isPayableCost
		{
			get
			{
				// Coin takes precedence: when a coin price exists, the point price is not checked.
				// For example, a price of 100 coin and 5 points passes with 120 coin whatever the
				// user's points are. With neither price, the cost counts as payable.
				if ( this.needCoin > 0 ) {
					return m_user.coin >= needCoin;
				}
				else if ( this.needPoint > 0 ) {
					return m_user.battlePoint >= needPoint;
				}
				return true;
			}
		}
		
		private UserModel m_user;
	}
	
	public class LevelUpParameterViewModel : ViewModel
	{
		public SpriteRepresentation icon { get; set; }
		public SpriteRepresentation icon2 { get; set; }
		public string name { get; set; }
		public string value { get; set; }
		public bool isPositive { get; set; }
		public bool isVisible { get{ return name != null; } }
	}
	
	public class AttackerLevelUpParameterViewModel : ViewModel
	{
		public SpriteRepresentation attackerIcon { get; set; }
		public List<SpriteRepresentation> icon { get; set; }
		public List<string> name { get; set; }
		public List<string> value { get; set; }

		public List<bool> isVisible { get; set; }
	}
}
