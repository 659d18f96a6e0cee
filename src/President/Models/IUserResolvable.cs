/*
 * Lookup contract that returns building lists through an indexer keyed by Users.Ref or by
 * UserModel.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public interface IUserResolvable
    {
        List<BuildingModel> this[Users.Ref user] { get; }
        List<BuildingModel> this[UserModel user] { get; }
    }
}
