/*
 * Store definition: a store item plus an integer id and a StoreCategoryDef category.
 */
namespace President.Models
{
    using President.Models.Defs;

    public interface IStoreDef : IStoreItem
    {
        int id { get; }
        StoreCategoryDef category { get; }
    }
}
