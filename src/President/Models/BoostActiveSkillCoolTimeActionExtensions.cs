namespace President.Models
{
	
	/// <summary>
	/// アクティブスキルのクールタイムを変更するアクション
	/// </summary>
	internal static class BoostActiveSkillCoolTimeActionExtensions
	{
	    /// <summary>
	    /// アクティブスキルのクールタイムを変更する
	    /// </summary>
	    public static BoostActiveSkillCoolTimeAction GetBoostActiveSkillCoolTimeActiveSkill (this IHasUserExecutor user, BuildingModel building)
		{
			var action = new BoostActiveSkillCoolTimeAction (building);
			
			// The result of Execute is not kept; the action object created here is returned.
			UserActionExecutions.Execute<BoostActiveSkillCoolTimeAction> (user, action);
			return action;
		}
	}
}
