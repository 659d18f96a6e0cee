/*
 * Builds a FinishAllProductGenerateItemAction from one building and the generating and producing
 * building sequences, and returns the result of UserActionExecutions.Execute; the sequences are
 * passed on without being evaluated here.
 */
using System.Collections.Generic;
namespace President.Models
{
    static class FinishAllProductGenerateItemActionExtensions
    {
        public static FinishAllProductGenerateItemAction GetFinishAllProductGenerateItemSkill(this IHasUserExecutor user
            , BuildingModel building, IEnumerable<BuildingModel> generatingBuildingList, IEnumerable<BuildingModel> producingBuildingList)
        {
            return UserActionExecutions.Execute(user, new FinishAllProductGenerateItemAction(building, generatingBuildingList, producingBuildingList));
        }
    }
}
