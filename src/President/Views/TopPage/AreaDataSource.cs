/*
 * Produces coloured map points for the top-page area overlays, with one data source per category.
 * Each Generate is an iterator, so nothing runs until the result is enumerated. Pvp, trouble and
 * support yield nothing. Population and resource pick the qualifying buildings and weight each
 * one. They then yield every area position of each building, with a colour blended by the summed
 * weight.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Models;

namespace President.Views.TopPage
{
    abstract class AreaDataSource
    {
        public abstract IEnumerable<STuple<Vector2, Color>> Generate(UserModel user);
    }

    class AreaPvp : AreaDataSource
    {
        public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
        {
            yield break;
        }
    }

    class AreaTrouble : AreaDataSource
    {
        public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
        {
            yield break;
        }
    }

    class AreaPopulation : AreaDataSource
    {
        public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
        {
            Color maxColor = new Color(0.03f, 0.03f, 0.03f);
            Color minColor = new Color(0f, 1f, 1f);

            List<BuildingModel> assignLists = new List<BuildingModel>();
            assignLists.AddRange(user.buildings.Where(x => x.HasPeople()));
            int totalNum = assignLists.Select(x => x.GetPeople()).Sum();

            int coverCount = 0;
            foreach (var building in assignLists)
            {
                // Lerp clamps its factor to 0..1, so a total of 25 gives a factor of 0.5, and any
                // total of 50 or more gives the dark colour. Each building gets the same colour
                // because the factor uses the total.
                Color color = Color.Lerp(minColor, maxColor, (float)totalNum / 50f);

                foreach (var pos in building.GetAreaPositions())
                {
                    yield return new STuple<Vector2, Color>(pos, color);
                }

                coverCount += building.GetPeople();
                if (coverCount >= totalNum)
                {
                    yield break;
                }
            }

            yield break;
        }
    }

    class AreaResource : AreaDataSource
    {
        public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
        {
            Color maxColor = new Color(0.03f, 0.03f, 0.03f);
            Color minColor = new Color(0f, 1f, 1f);

            List<BuildingModel> assignLists = new List<BuildingModel>();
            assignLists.AddRange(user.buildings.Where(x => x.RequireElectricity() || x.RequireWater()));

            // A building's weight is the larger of its water and power needs, and it counts only
            // when the building has enough resource. For example, needs of 3 water and 5 power
            // weigh 5.
            int totalNum = assignLists.Where(x => x.hasEnoughResource).Select(x => Mathf.Max(x.GetNeedWater(), x.GetNeedElectricity())).Sum();

            int coverCount = 0;
            foreach (var building in assignLists)
            {
                // Buildings short of resource are left off the overlay and out of the running
                // count, which matches how the total was built.
                if (!building.hasEnoughResource)
                {
                    continue;
                }

                Color color = Color.Lerp(minColor, maxColor, (float)totalNum / 50f);

                foreach (var pos in building.GetAreaPositions())
                {
                    yield return new STuple<Vector2, Color>(pos, color);
                }

                coverCount += Mathf.Max(building.GetNeedWater(), building.GetNeedElectricity());
                if (coverCount >= totalNum)
                {
                    yield break;
                }
            }

            yield break;
        }
    }

    class AreaSupport : AreaDataSource
    {
        public override IEnumerable<STuple<Vector2, Color>> Generate(UserModel user)
        {
            yield break;
        }
    }

}
