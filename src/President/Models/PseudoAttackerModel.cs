/*
 * An attacker built from a specialist item. The item's attacker definition becomes this attacker's
 * def, and the item stays reachable through item.
 */
using President.Models.Defs;

namespace President.Models
{
public class PseudoAttackerModel : AttackerModel
{
    Def<ItemDef>.Ref<SpecialistItemDef> m_item;

    public PseudoAttackerModel()
    {
    }

    public PseudoAttackerModel(Def<ItemDef>.Ref<SpecialistItemDef> item)
    {
        m_item = item;
        m_def = item.Value.attacker.Reference;
    }

    public SpecialistItemDef item { get { return m_item.Value; } }
}
}
