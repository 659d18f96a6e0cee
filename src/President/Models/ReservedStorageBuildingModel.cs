/*
 * A storage building with a displayedAt time. It becomes displayable once the current time reaches
 * that moment, including exactly at it.
 */
using System;

using President.Models.Defs;

namespace President.Models
{
public class ReservedStorageBuildingModel : StorageBuildingModel
{
    [SerializableField("displayedAt")]
    protected DateTime m_displayedAt;

    public ReservedStorageBuildingModel()
    {
    }

    public ReservedStorageBuildingModel(BuildingParameterDef def, int num) : base(def, num)
    {
    }
    public DateTime displayedAt { get { return m_displayedAt; } }
    public bool displayable { get { return displayedAt <= TimeProvider.time; } }
}
}
