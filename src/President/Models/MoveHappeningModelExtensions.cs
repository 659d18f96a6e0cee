/*
 * Builds the starting status for a reserved monster happening, and returns null for any other
 * happening type.
 */
using System;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    public static class MoveHappeningModelExtensions
    {
        public static MoveHappeningModel.MoveHappeningStatus CreateMonsterStatus(this HappeningReservedModel reserve)
        {
            if (reserve.happening.happeningDef.type != HappeningType.MONSTER)
            {
                return null;
            }

            var status = new MoveHappeningModel.MoveHappeningStatus();
            var area = Session.current.user.area.GenerateBuildableArea();

            // Spawns 20 cells right of the buildable area and walks toward 10 cells left of it on
            // one row. That row comes from the seed, in [y, maxY). If the area spans x 0 to 40,
            // the monster starts at 60 with target -10.
            status.x = area.maxX + 20;
            status.y = new System.Random(reserve.randSeed).Next(area.y, area.maxY);
            status.targetX = area.x - 10;
            status.targetY = status.y;

            return status;
        }
    }
}
