/*
 * Reward subtypes chosen by the serialized type, each deserialized by hand from a dictionary.
 * Every subtype also reads an optional coefficient that scales the amount with user level.
 * GetAmount computes the amount, Apply grants it to the user and RequestStar triggers the matching
 * star effect. The subtypes differ in which user field Apply changes and in the icon and name they
 * show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;

namespace President.Models
{
#region Reward Classes
[StaticSerializable]
[SubClass(RewardType.NONE)]
public class NoneReward : Reward, IStaticSerializable
{
    public NoneReward()
    {
    }

    /// <summary>
    /// No value is read, only the optional coefficient, which has no effect here because GetAmount
    /// always returns 0.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        return null;
    }
    public override int GetAmount(UserModel user)
    {
        return 0;
    }
    public override SpriteRepresentation GetIcon()
    {
        return null;
    }
    public override void Apply(UserModel user)
    {
    }
    public override void RequestStar(Transform trans, Vector3 offset)
    {
    }
}
#endregion

#region Reward Classes
[StaticSerializable]
[SubClass(RewardType.COIN)]
public class CoinReward : Reward, IStaticSerializable
{
    /// <summary>
    /// Public and serialized under "value"; the Deserialize method below also fills it directly
    /// from the raw dictionary.
    /// </summary>
    [SerializableField("value")]
    public XorInt value;

    public CoinReward()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        // value is required, so a missing "value" key throws from the dictionary indexer.
        // coefficient is optional and is only assigned when present.
        raw = dict["value"];
        value = new XorInt(Convert.ToInt32(raw), ctx);
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        return GameString.GetString(Message.Common_msg.COIN);
    }
    public override int GetAmount(UserModel user)
    {
        // The amount grows linearly with each level above 1. For example, value 100, coefficient
        // 2.5 and level id 5 give 100 + (int)(2.5 × 4) = 110, with any fraction truncated toward
        // zero.
        return value + (int)((float)m_coefficient* (user.level.id - 1));
    }
    public override SpriteRepresentation GetIcon()
    {
        return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
    }
    public override void Apply(UserModel user)
    {
        user.coin += GetAmount(user);
    }

    public override void RequestStar(Transform trans, Vector3 offset)
    {
        // The star effect shows the base value, while Apply grants the level-scaled amount, so the
        // two differ above level 1 when the coefficient is non-zero.
        ExpStarController.Instance.AddCoinStar(trans, offset, (int)value);
    }
}
#endregion

#region Reward Classes
[StaticSerializable]
[SubClass(RewardType.GOLD)]
public class GoldReward : Reward, IStaticSerializable
{
    [SerializableField("value")]
    public XorInt value;

    public GoldReward()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        raw = dict["value"];
        value = new XorInt(Convert.ToInt32(raw), ctx);
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        return GameString.GetString(Message.Common_msg.GOLD);
    }
    public override int GetAmount(UserModel user)
    {
        return value + (int)((float)m_coefficient * (user.level.id - 1));
    }
    public override SpriteRepresentation GetIcon()
    {
        return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
    }
    /// <summary>
    /// Apply is empty and so is RequestStar, so this reward changes no user state; its amount is
    /// only reported through GetAmount.
    /// </summary>
    public override void Apply(UserModel user)
    {
    }
    public override void RequestStar(Transform trans, Vector3 offset)
    {
    }
}
#endregion

#region Reward Classes
[SubClass(RewardType.POINT)]
[StaticSerializable]
public class BattlePointReward : Reward, IStaticSerializable
{
    [SerializableField("value")]
    public XorInt value;

    public BattlePointReward()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        raw = dict["value"];
        value = new XorInt(Convert.ToInt32(raw), ctx);
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        return GameString.GetString(Message.Common_msg.BATTLE_POINT);
    }
    public override int GetAmount(UserModel user)
    {
        // Level 1 gets exactly value because the multiplier is zero. Value 50, coefficient 1 and
        // level id 3 give 52.
        return value + (int)((float)m_coefficient* (user.level.id - 1));
    }
    public override SpriteRepresentation GetIcon()
    {
        return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
    }
    public override void Apply(UserModel user)
    {
        user.battlePoint += GetAmount(user);
    }
    public override void RequestStar(Transform trans, Vector3 offset)
    {
        ExpStarController.Instance.AddBattlePointStar(trans, offset, (int)value);
    }
}
#endregion

#region Reward Classes
[SubClass(RewardType.DEVELOPMENT_POINT)]
[StaticSerializable]
public class DevelopmentPointReward : Reward, IStaticSerializable
{
    [SerializableField("value")]
    public XorInt value;

    public DevelopmentPointReward()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        raw = dict["value"];
        value = new XorInt(Convert.ToInt32(raw), ctx);
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        return GameString.GetString(Message.Common_msg.BATTLE_POINT);
    }

    public override int GetAmount(UserModel user)
    {
        return value + (int)((float)m_coefficient * (user.level.id - 1));
    }

    public override SpriteRepresentation GetIcon()
    {
        return SpriteRepresentation.Item("CB_UI_Icon_Product070_A_001");
    }

    public override void Apply(UserModel user)
    {
        // Grants the level-scaled amount to developmentPoint, while the star effect below shows
        // only the base value.
        user.developmentPoint += GetAmount(user);
    }

    public override void RequestStar(Transform trans, Vector3 offset)
    {
        // Unlike the other star effects, this one takes the transform's position and does not use
        // offset.
        ExpStarController.Instance.AddDevelopmentPoint(trans.position, (int)value);
    }
}
#endregion

#region Reward Classes
[StaticSerializable]
[SubClass(RewardType.BUILDING)]
public class BuildingReward : Reward, IStaticSerializable
{
    [SerializableField("id")]
    protected Def<BuildingParameterDef>.Ref m_building;

    public BuildingParameterDef building
    {
        get { return m_building.Value; }
        // The setter stores only the id of the given definition, wrapped in a new reference.
        set { m_building = new Def<BuildingParameterDef>.Ref(value.id); }
    }

    [SerializableField("value")]
    public XorInt value;

    public BuildingReward()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
        var dict = o as Dictionary<string, object>;
        object raw = null;
        raw = dict["id"];
        // The raw id is wrapped in an XorInt together with the context before the definition
        // reference is built from it.
        m_building = new Def<BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(raw), ctx));
        raw = dict["value"];
        value = new XorInt(Convert.ToInt32(raw), ctx);
        if (dict.TryGetValue("coefficient", out raw))
        {
            m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), raw);
        }
    }

    public override string GetRewardName()
    {
        // Both the name and the icon come from the building definition's nested building.
        return building.building.name;
    }
    public override int GetAmount(UserModel user)
    {
        return value + (int)((float)m_coefficient* (user.level.id - 1));
    }
    public override SpriteRepresentation GetIcon()
    {
        return building.building.icon;
    }
    public override void Apply(UserModel user)
    {
        // When storage cannot take value buildings, none are added. Instead value is added to
        // user.notice and the user is marked dirty.
        if (user.storageBuildings.Addable(building, value))
        {
            // Both Apply and ForceApply use the unscaled value rather than GetAmount, so the
            // coefficient never changes how many buildings are granted.
            user.storageBuildings.Add(building, value, true, true);
        }
        else
        {
            user.notice += value;
            user.SetDirty();
        }
    }
    public override void ForceApply(UserModel user)
    {
        // Skips the Addable check and always adds the buildings to storage.
        user.storageBuildings.Add(building, value, true, true);
    }
    public override void RequestStar(Transform trans, Vector3 offset)
    {
    }
}
#endregion
}
