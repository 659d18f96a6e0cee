/*
 * One entry in a building conversion result. It shows the reward's icon and the reward's per-unit
 * amount for the user multiplied by the conversion count. For example, an amount of 5 converted 3
 * times shows 15.
 */
using President.Models;

namespace President.ViewModels
{
    public class BuildingConvertItemViewModel : ViewModel
    {
        public BuildingConvertItemViewModel(Reward item, int convertCount, UserModel user)
        {
            m_model = item;
            m_convertCount = convertCount;
            m_user = user;
        }

        private Reward m_model;
        private UserModel m_user;
        private int m_convertCount;

        public SpriteRepresentation icon { get { return m_model.GetIcon(); } }
        public int count { get { return m_model.GetAmount(m_user) * m_convertCount;} }
    }
}
