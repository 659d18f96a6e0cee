using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The buyout window of a building: its price and success rate, and the user's branch
	/// (head office or branch) that would buy it out, chosen with left and right, the nearest one
	/// first.
	/// </summary>
	public class BuyoutWindowViewModel : ViewModel
	{
		private readonly List<BuildingModel> m_branches;
		private int m_selectBranchNumber;

		public Command OnYes = () => { };
		public Command OnNo = () => { };
		public Command OnLeft = () => { };
		public Command OnRight = () => { };

		public BuyoutWindowViewModel(BuildingModel target, UserModel user)
		{
			targetBuilding = target;
			m_branches = user.buildings.buyoutSuppliers[user]
				.OrderBy(x => (x.pos - target.pos).sqrMagnitude)
				.ToList();
		}

		public BuildingModel targetBuilding { get; private set; }

		public PriceModel price { get { return targetBuilding.CalcBaseBuyoutPrice(); } }

		/// <summary>
		/// The success rate in percent.
		/// </summary>
		public float currentRate { get { return targetBuilding.CalcBuyoutRate((int)price.coin); } }

		/// <summary>
		/// Wraps around the branches.
		/// </summary>
		public int selectBranchNumber
		{
			get { return m_selectBranchNumber; }
			set { m_selectBranchNumber = m_branches.Count == 0 ? 0 : (value % m_branches.Count + m_branches.Count) % m_branches.Count; }
		}

		public BuildingModel selectBranch
		{
			get { return m_branches.Count == 0 ? null : m_branches[m_selectBranchNumber]; }
		}

		public bool hasSeveralBranches { get { return m_branches.Count > 1; } }
	}
}
