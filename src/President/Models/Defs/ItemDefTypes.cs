/*
 * Provides one subclass per item kind, each filling the base item fields from a string-keyed
 * dictionary and overriding type with its own TYPE value. Every Deserialize reads the same base
 * keys in the same order. Required keys are read with the indexer and throw KeyNotFoundException
 * when absent. canFillByGold, developmentPointMultiplier and v are read with TryGetValue and
 * otherwise leave their field untouched. The specialist and ticket kinds read one extra key first
 * and expose it through a getter.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
	[SubClass(ItemDef.TYPE.CAPSULE)]
    [StaticSerializable]
    public class CapsuleItemDef : ItemDef, IStaticSerializable
    {
    /// <summary>
    /// Expects o to be a Dictionary&lt;string, object&gt;; any other object makes dictionary null,
    /// and the first lookup then throws NullReferenceException.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        // One shared holder for every key; a failed TryGetValue sets it to null, but the matching
        // field is left unchanged.
        object value = null;
		{
			value = dictionary["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["saleCoin"];
			// Convert.ToInt32 rounds a fractional value to the nearest integer with halves going
			// to the even one, so 2.5 becomes 2 and 3.5 becomes 4; values outside the int range
			// throw OverflowException.
			m_saleCoin = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["gold"];
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		if (dictionary.TryGetValue("canFillByGold", out value)) {
			// Convert.ToBoolean accepts booleans, numbers (zero is false) and the strings true or
			// false in any case; other strings throw FormatException.
			m_canFillByGold = System.Convert.ToBoolean(value);
		}
		{
			value = dictionary["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("developmentPointMultiplier", out value)) {
			m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		{
			value = dictionary["id"];
			// The id is read after all the item fields, and all five subclasses read the same key
			// set, so a key added to ItemDef has to be added to every Deserialize here.
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			// Optional; a record without v leaves m_compatibleVersion untouched.
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
/// <summary>
/// Must match the SubClass attribute above so that isCapsule and usable agree with the class.
/// </summary>
public override TYPE type { get { return TYPE.CAPSULE; } }
	}

    [SubClass(ItemDef.TYPE.DEFAULT)]
    [StaticSerializable]
    public class DefaultItemDef : ItemDef, IStaticSerializable
    {
    /// <summary>
    /// Same key set and order as the capsule version; only the type override differs.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			value = dictionary["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["saleCoin"];
			m_saleCoin = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["gold"];
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		if (dictionary.TryGetValue("canFillByGold", out value)) {
			m_canFillByGold = System.Convert.ToBoolean(value);
		}
		{
			value = dictionary["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("developmentPointMultiplier", out value)) {
			m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
/// <summary>
/// Matches the base ItemDef.type, so a DefaultItemDef and a plain ItemDef both count as isDefault.
/// </summary>
public override TYPE type { get { return TYPE.DEFAULT; } }
	}

    [SubClass(ItemDef.TYPE.SPECIALIST)]
    [StaticSerializable]
    public class SpecialistItemDef : ItemDef, IStaticSerializable
    {
        /// <summary>
        /// Holds only the attacker id read from attackerId; the AttackerDef itself is reached
        /// through the Ref when attacker is read.
        /// </summary>
        [SerializableField("attackerId", "アタッカーID")]
        protected Def<AttackerDef>.Ref m_attacker;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			// Read before the shared base keys, so a missing attackerId throws before any base
			// field is set.
			value = dictionary["attackerId"];
			m_attacker = new Def<AttackerDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
		}
		{
			value = dictionary["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["saleCoin"];
			m_saleCoin = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["gold"];
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		if (dictionary.TryGetValue("canFillByGold", out value)) {
			m_canFillByGold = System.Convert.ToBoolean(value);
		}
		{
			value = dictionary["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("developmentPointMultiplier", out value)) {
			m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
public override TYPE type { get { return TYPE.SPECIALIST; } }
/// <summary>
/// Resolved through the Ref on each read rather than stored as an AttackerDef.
/// </summary>
public AttackerDef attacker { get { return m_attacker.Value; } }
	}

    [SubClass(ItemDef.TYPE.TICKET)]
    [StaticSerializable]
    public class TicketItemDef : ItemDef, IStaticSerializable
    {
        /// <summary>
        /// Duration carried by a ticket item, read from the value key; it is a zero TimeSpan until
        /// deserialized.
        /// </summary>
        [SerializableField("value")]
        protected TimeSpan m_value;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			// Read with DeserializeTimeSpan rather than Convert, and before the shared base keys,
			// so a missing value key fails before any base field is set.
			value = dictionary["value"];
			m_value = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), value);
		}
		{
			value = dictionary["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["saleCoin"];
			m_saleCoin = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["gold"];
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		if (dictionary.TryGetValue("canFillByGold", out value)) {
			m_canFillByGold = System.Convert.ToBoolean(value);
		}
		{
			value = dictionary["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("developmentPointMultiplier", out value)) {
			m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
public override TYPE type { get { return TYPE.TICKET; } }
/// <summary>
/// TimeSpan is a value type, so callers get a copy and cannot change m_value through this getter.
/// </summary>
public TimeSpan value { get { return m_value; } }
	}

    [SubClass(ItemDef.TYPE.EVENT)]
    [StaticSerializable]
    public class EventItemDef : ItemDef, IStaticSerializable
    {
    /// <summary>
    /// Reads exactly the base key set with no extra field, like the capsule and default kinds.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			value = dictionary["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["saleCoin"];
			m_saleCoin = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["gold"];
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		if (dictionary.TryGetValue("canFillByGold", out value)) {
			m_canFillByGold = System.Convert.ToBoolean(value);
		}
		{
			value = dictionary["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("developmentPointMultiplier", out value)) {
			m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
/// <summary>
/// Lets getFromType(TYPE.EVENT) find these records; ItemDef has no isEvent shortcut, so callers
/// compare type directly.
/// </summary>
public override TYPE type { get { return TYPE.EVENT; } }
	}
}
