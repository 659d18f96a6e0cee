/*
 * Map dot sources, each yielding position and colour pairs for a user. Pvp and Trouble yield
 * nothing. Population yields one dot per person in each building that has people. The first dots,
 * up to the building's capacity, sit at the building position in the dedicated colour. People
 * beyond capacity become gray dots stacked vertically at the cell-centre x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President.ViewModels
{
    abstract class DataSource
    {
        public abstract IEnumerable<STuple<UnityEngine.Vector2, Color>> Generate(Models.UserModel user);
    }

    class Pvp : DataSource
    {
        public override IEnumerable<STuple<UnityEngine.Vector2, Color>> Generate(Models.UserModel user)
        {
            yield break;
        }
    }

    class Trouble : DataSource
    {
        public override IEnumerable<STuple<UnityEngine.Vector2, Color>> Generate(Models.UserModel user)
        {
            yield break;
        }
    }

    class Population : DataSource
    {
        public override IEnumerable<STuple<UnityEngine.Vector2, Color>> Generate(Models.UserModel user)
        {
            var undedicatedColor = Color.gray;
            var dedicatedColor = new Color(0x4b / 255.0f, 0xdc / 255.0f, 0xff / 255.0f);

            // ToList collects the buildings before the yield loop starts.
            var blds = user.buildings.FindAllByParam<IHasPeople>().ToList();

            foreach(var bld in blds)
            {
                var people = bld.GetPeople();
                // When people is at or below capacity, every person is dedicated and no gray dots
                // are produced. All dedicated dots share the same position.
                var numDedicated = Mathf.Min(people, bld.model.numPeopleCapacity);

                for(int i = 0; i < numDedicated; ++i)
                {
                    yield return new STuple<UnityEngine.Vector2, Color>(bld.model.position, dedicatedColor);
                }

                for(int n = 0, i = numDedicated; i < people; ++i, ++n)
                {
                    var x = bld.model.position.ToCellCentre().x;
                    // Even n goes below the position and odd n above it, at growing distances. For
                    // n = 0, 1, 2, 3, 4 the offsets are 0, 0.125, -0.25, 0.375 and -0.5.
                    var d = (n % 2 == 0 ? -n : n) / 2f * 0.25f;

                    yield return new STuple<UnityEngine.Vector2, Color>(new Vector2((float)x, bld.model.position.y + d), undedicatedColor);
                }        
            }
        }
    }
}
