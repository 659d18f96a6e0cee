/*
 * Reports whether the current user's birthday has been set and shows its year and month. All
 * values are read from the session on every access.
 */
using President;
using President.Models;
using Message;

namespace President.ViewModels
{
    public class TravelChooseViewModel : ViewModel
    {
        public Command OnClose      = delegate {};
        public Command OnOk         = delegate {};
        public Command OnChooseSex  = delegate {};
        public Command OnChooseBirth = delegate {};

        /// <summary>
        /// DateTime.MinValue marks an unset birthday; while it is unset, year and month both read
        /// "1".
        /// </summary>
        public bool completeBirth { get { return Session.current.user.birth.birthday != System.DateTime.MinValue; } }

        public bool complete { get { return completeBirth; } }

        public string year  { get { return Session.current.user.birth.birthday.Year.ToString(); } }
        public string month { get { return Session.current.user.birth.birthday.Month.ToString(); } }
    }
}
