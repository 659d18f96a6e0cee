/*
 * Keeps each dirty insufficient-resources record locally by storing it on the app's
 * playerPrefsModel and saving that model straight away.
 */
using President.App;

namespace President.Models.Future
{
    public class SingleInsufficientsCalculator : InsufficientsCalculator
    {
        public SingleInsufficientsCalculator(Session session) : base(session)
        {
        }

        protected override void Action(InsufficientResources insufficients)
        {
            Main.Instance.playerPrefsModel.insufficients = insufficients;
            Main.Instance.playerPrefsModel.Save();
        }
    }
}
