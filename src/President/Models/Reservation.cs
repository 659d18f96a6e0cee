/*
 * Serializable reservations that apply deferred effects to a user, with the serialized type field
 * selecting the subclass. Prepare and Execute take a session and do nothing by default.
 * CoinReservation overrides Prepare to add its amount to the user's coin.
 */
using UnityEngine;
using System;

using President.Models.Defs;

namespace President.Models
{
#region Reservation Classes
[SuperClass(typeof(ReservationType), "type", SuperClassAttribute.Type.INT)]
public class Reservation : ILockable
{
    [SerializableField("reserveId")]
    protected int m_id;
    [SerializableField("userId")]
    protected int m_userId;

    /// <summary>
    /// Each reservation gets its own locker, which is exposed through ILockable.
    /// </summary>
    private Locker m_locker = new Locker().SetLabel("reservation");

    public Locker locker { get { return m_locker; } }
    public int    id     { get { return m_id; } }
    public int    userId { get { return m_userId; } }

    public Reservation()
    {
    }

    public Reservation(UserModel user)
    {
        m_userId = user.id;
    }

    public virtual void Prepare(Session session)
    {
    }

    public virtual void Execute(Session session)
    {
    }
}

[SubClass(ReservationType.NONE)]
public class NoneReservation : Reservation
{
    public NoneReservation()
    {
    }
}

[SubClass(ReservationType.COIN)]
public class CoinReservation : Reservation
{
    [SerializableField("params")]
    protected int m_amount;

    public CoinReservation()
    {
    }

    public CoinReservation(UserModel user, int amount) : base(user)
    {
        m_amount = amount;
    }

    public override void Prepare(Session session)
    {
        var user = session.RetrieveUser(m_userId);
        // If the session has no user for the stored id, the amount is not applied to anyone.
        if (user != null)
        {
            user.coin += m_amount;
        }
    }
}
#endregion
}
