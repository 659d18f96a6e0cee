/*
 * Placement condition contract that picks a target BuildingModel for a given UserModel.
 */
namespace President.Models
{
    public interface IPlacementCondition
    {
        BuildingModel GetTarget(UserModel user);
    }
}
