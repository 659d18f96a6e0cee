/*
 * Builds a member list by wrapping each user in session.allUsers in a MemberViewModel that holds
 * only the user's name. The list is filled once in the constructor, so later changes to the
 * session do not show up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.Tutorial.Defs
{
    class MemberListViewModel : ViewModels.ViewModel {

        public MemberListViewModel(Models.Session session)
        {
            members = new List<MemberViewModel>(
                from x in session.allUsers
                select new MemberViewModel(x)
            );
        }

        public List<MemberViewModel> members { get; private set; }
    }

    class MemberViewModel : ViewModels.ViewModel {

        /// <summary>
        /// The name is copied once at construction.
        /// </summary>
        public MemberViewModel(Models.UserModel user)
        {
            name = user.name;
        }

        public string name { get; private set; }
    }
}
