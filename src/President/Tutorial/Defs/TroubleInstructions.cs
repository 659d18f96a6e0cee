/*
 * Starts a happening on a building from the client side. Execute picks the first grid building
 * whose model the matcher accepts. It calls StartTrouble for the session user with a
 * HappeningReservedModel built from the configured happening id, then refreshes the user's
 * building resources. The class is marked Obsolete.
 */
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;
using Core;

namespace President.Tutorial.Defs
{
#pragma warning disable 618
	/// <summary>
	/// パプニング発生ユニット (サーバーで発生するようになったので、あんまり関係ないかも
	/// </summary>
	[System.Obsolete]
	[Describe("建物/パプニングを発生(サーバー発生になったので使うとだめかも)")]
	[SubClass(TutorialInstructionType.HAPPENING_ACTIVE)]
	public class TroubleInstructions : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		[SerializableField("happening")]
		Def<HappeningParamDef>.Ref m_def;

		public override void Execute(TutorialController controller)
		{
			// Enumerable.First throws InvalidOperationException when no grid building matches.
			var buildingObj = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			var user = Session.current.user;
			StartTroubleExtensions.StartTrouble(user,buildingObj.buildingModel, new HappeningReservedModel(m_def.id));
			user.buildings.UpdateResources();
		}
	}
#pragma warning restore 618
}
