using System;
using System.Collections.Generic;
using President.Networking;
using President.Models.Apis.Shipping;

namespace President.Models
{
    /// <summary>
    /// The shipping orders of one building. They come from the server (RequestShippingList); each
    /// request on an order answers with the order as it now stands, which replaces it here, and
    /// OnUpdate tells the views.
    /// </summary>
    public class Shippings : CollectionManager<ShippingModel>
    {
        private BuildingModel m_building;

        public event Action OnUpdate;

        public Shippings()
        {
        }

        public Shippings(BuildingModel building)
        {
            m_building = building;
        }

        public void RequestShippingList(Action callback)
        {
            new ShippingList(m_building).Request((Error e, List<ShippingModel> list) =>
            {
                if (e != null && e.hasError) return;
                Clear();
                if (list != null)
                {
                    foreach (var s in list) Add(s);
                }
                Updated(callback);
            });
        }

        public void Ship(UserModel user, ShippingModel ship, Action callback)
        {
            Send(new Ship(m_building, ship), ship, callback, user, ship.price);
        }

        public void ShipWithGold(UserModel user, ShippingModel ship, PriceModel price, Action callback)
        {
            Send(new ShipWithGold(m_building, ship, price.gold), ship, callback, user, price);
        }

        public void Cancel(ShippingModel ship, Action callback)
        {
            Send(new Cancel(m_building, ship), ship, callback);
        }

        public void BoostWaitTime(UserModel user, ShippingModel ship, PriceModel price, Action callback)
        {
            Send(new BoostWaitTime(m_building, ship, price.gold), ship, callback);
        }

        public void BoostWaitTimeTickets(UserModel user, ShippingModel ship, PriceModel price, Action callback)
        {
            Send(new BoostWaitTimeWithTickets(m_building, ship, price.items), ship, callback);
        }

        // A shipped order (user given) costs the user its price (gold comes back as the answer's currentGold)
        // and pays its rewards.
        private void Send(Api<ShippingModel> api, ShippingModel ship, Action callback, UserModel user = null, PriceModel price = null)
        {
            api.Request((Error e, ShippingModel result) =>
            {
                if (e != null && e.hasError) return;
                if (user != null)
                {
                    user.Pay(price);
                    foreach (var reward in ship.rewards) reward.Apply(user);
                }
                Remove(ship);
                if (result != null) Add(result);
                Updated(callback);
            });
        }

        private void Updated(Action callback)
        {
            if (OnUpdate != null) OnUpdate();
            if (callback != null) callback();
        }
    }

    /// <summary>
    /// The presents a user has received (AcceptModel.presents).
    /// </summary>
    public class Presents : CollectionManager<PresentModel>
    {
    }
}
