/*
 * Grows building happenings on schedule: the next event is the happening building with the
 * earliest GetGrowAt time, and taking it passes that building to GrowHappening. A grow time
 * already in the past is used as is, not clamped to the present.
 */
namespace President.Models.Future
{
    public class HappeningGrowingCalculator : Takable<BuildingModel>
    {
        private Session m_session;

        public HappeningGrowingCalculator(Session session)
        {
            m_session = session;
        }

        protected override Event GetNextEvent()
        {
            var building = m_session.buildings.happeningBuildings.GetAll()
                .MinOrDefault(x => x.happening.GetGrowAt());

            if (building != null)
            {
                return new Event(building.happening.GetGrowAt(), building);
            }
            return Never;
        }

        protected override void Take(BuildingModel model)
        {
            m_session.buildings.GrowHappening(model);
        }
    }
}
