/*
 * Bundles the inputs of a building promotion: the promotion definition, the main building, the
 * material buildings and two flags. All of them are fixed at construction.
 */
using System.Collections.Generic;

namespace President.Models
{
public class PromotionContext
{
    public PromotionContext(President.Models.Defs.BuildingPromotionDef promotion, BuildingModel mainBuilding,
                            List<BuildingModel> materials, bool rotation, bool executable = true)
    {
        this.promotion = promotion;
        this.mainBuilding = mainBuilding;
        this.materials = materials;
        this.rotation = rotation;
        this.executable = executable;
    }

    public President.Models.Defs.BuildingPromotionDef promotion { get; private set; }
    public BuildingModel mainBuilding { get; private set; }
    public List<BuildingModel> materials { get; private set; }
    public bool rotation { get; private set; }
    public bool executable { get; private set; }

    public IEnumerable<BuildingModel> GetAllBuildings()
    {
        // The main building is yielded first, then the materials in list order. Iteration is lazy,
        // so changes made to the materials list before enumeration are seen.
        yield return mainBuilding;

        foreach (var material in materials)
        {
            yield return material;
        }
    }
}
}
