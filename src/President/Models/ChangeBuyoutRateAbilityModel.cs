/*
 * Area ability of the BUYOUT_PRICE_CHANGE type. It keeps the base timer, area and user behaviour
 * and only overrides the effect colour to yellow, and it declares a CHANGE_RATE constant of 2.
 */
using System;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    [SubClass(AreaAbilityType.BUYOUT_PRICE_CHANGE)]
    public class ChangeBuyoutRateAbilityModel : AreaAbilityModel
    {
        public const int CHANGE_RATE = 2;

        public ChangeBuyoutRateAbilityModel()
        {

        }

        public ChangeBuyoutRateAbilityModel(DateTime start, DateTime finish, RectArea area, string hash, UserModel user) : base(start, finish, area, hash, user)
        {
        }

        public override ColorModel effectColor {
            get { return new ColorModel(Color.yellow); }
        }
    }
}
