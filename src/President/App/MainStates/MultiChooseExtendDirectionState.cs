/*
 * Lets the player choose a direction in which to extend their inviolable area inside a shared
 * area, paid for with coins. The current range comes from the session's inviolable area for the
 * grid's current user. A direction is allowed only when that range, grown one step that way, still
 * lies inside the user's area range. Extending shows a confirmation with the next price.
 * Confirming pays by coin if the user can afford it, or shows an insufficient-coin alert if not.
 * Every outcome ends in Cancel, which restores normal grid mode and enters InGameState.
 */
using President.Grid;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
    public class MultiChooseExtendDirectionState : ChooseExtendDirectionState
    {
        public MultiChooseExtendDirectionState()
        {
        }

        protected override RectArea GetRangeImpl()
        {
            return Session.current.GetInviolableArea(GridFacade.Instance.currentUser).rect;
        }

        protected override bool IsPossibleToExtend(Direction dir)
        {
            // The range grown by 1 toward dir must stay within currentUser.area.range; a step that
            // would cross its edge returns false.
            var originalArea = currentUser.area.range;
            return originalArea.Contains(GetRange().GetExpandedArea(dir, 1));
        }

        protected override void Cancel()
        {
            GridFacade.Instance.StartNormal();
            Enter<InGameState>();
        }

        protected override void Extend(Direction dir)
        {
            // The price is looked up from the range as it is before the extension.
            PriceModel price = Session.current.areaSetting.areaPrices.GetNextPrice(GetRange());
            var confirmMessage = GameString.GetString(Message.Common_msg.PVP_TEAM_CONFIRM_EXTEND);
            var panel = gameUI.ShowConfirmPanel(string.Format(confirmMessage, price.coin)
                                                        , () => {
                                                            // Affordability is checked only when the player
                                                            // confirms, against the same price object that the
                                                            // message showed.
                                                            if (currentUser.IsPayable(price))
                                                            {
                                                                Models.ExtendLandByCoinActionExtensions.ExtendByCoin(Session.current.user, GetRange(), GetRange().GetExpandedArea(dir, 1), price);
                                                                Cancel();
                                                            }
                                                            else
                                                            {
                                                                panels.Manage(gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.INSUFFICIENT_COIN), () => Cancel()));
                                                            }
                                                        }
                                                        , () => {
                                                            Cancel();
                                                        }
                                                        );
            panels.Manage(panel);
        }
    }
}
