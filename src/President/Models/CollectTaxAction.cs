/*
 * Team tax skill built on GetCoinTotalPeopleAction. The collectable coin equals
 * TeamModel.GetCurrentPeople for the user, and the acting user is the only target. Every other
 * team member receives a CoinReservation carrying m_coin.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Models {
   [MultiPlayAction(true)]
   [PresidentAction(ActionType.BuildingSkill_collectTax)]
   public class CollectTaxAction : GetCoinTotalPeopleAction {
      public CollectTaxAction() { }
      public CollectTaxAction(BuildingModel building) : base(building) { }

      public override void AttachReservationImpl(UserModel user) {
         // Team members are looked up again through currentSession.RetrieveUser by id, so the
         // identity check below compares session user objects; the acting user is skipped because
         // it is already the target.
         var teamUsers = user.GetTeam().users.Select(x => currentSession.RetrieveUser(x.id));

         foreach (var teamUser in teamUsers) {
            if (teamUser == user)
               continue;

            AddReservation(new CoinReservation(teamUser, m_coin));
         }
      }

      protected override int GetCollectableCoin(UserModel user) {
         return TeamModel.GetCurrentPeople(user);
      }

      protected override IEnumerable<UserModel> GetTargetUsers(UserModel user) {
         yield return user;
      }
   }
}
