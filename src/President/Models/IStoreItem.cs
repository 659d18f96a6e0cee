/*
 * Store item contract: a name, a required level and VIP level, an icon, and a price computed for
 * each UserModel.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IStoreItem
    {
        string name { get; }
        LevelDef requiredLevel { get; }
        VipLevelDef requiredVipLevel { get; }
        SpriteRepresentation icon { get; }

        PriceModel GetPrice(UserModel user);
    }
}
