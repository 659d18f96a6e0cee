/*
 * Building model registered for BuildingType.OBJECT that fills its fields by hand from a
 * string-keyed dictionary and reports itself as already completed, with no build, completion or
 * collection times. Deserialize requires the "buildingId", "level", "x", "y" and "rotation" keys
 * and reads every other key only when present, wrapping numbers in XorInt with the serialization
 * context. The owning user reference is created on first read as user 0 when the data had none.
 * BelongsToUser copies this placement into a new BuildingModel owned by a given user, and
 * EnterUserArea raises an event for listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    [StaticSerializable][SubClass(BuildingType.OBJECT)]
    public class BlankBuildingModel : BuildingModel, IStaticSerializable
    {
        //--------------------------------------------------------------------------
        // static serializable fields
        //--------------------------------------------------------------------------
        [SerializableField("id")][Optional] protected XorInt m_id;


        //--------------------------------------------------------------------------
        // fields
        //--------------------------------------------------------------------------
        private Users.Ref m_user;

        // IStaticSerializable
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            // The input must be a Dictionary<string, object>; any other type leaves d null, so the
            // first lookup throws.
            var d = o as Dictionary<string, System.Object>;
            System.Object value = null;

            // "id" is optional, so m_id keeps its default when the key is absent.
            if (d.TryGetValue("id", out value)){ m_id = new XorInt(Convert.ToInt32(value), ctx); }

            // Required keys use the indexer, which throws KeyNotFoundException when the key is
            // missing, unlike the TryGetValue reads.
            value = d["buildingId"];
            // The raw number becomes an XorInt tied to ctx and is then wrapped in a reference to
            // the BuildingDef.
            m_def = new Def<BuildingDef>.Ref(new XorInt(Convert.ToInt32(value), ctx));
            value = d["level"];
            m_level = new XorInt(Convert.ToInt32(value), ctx);
            if (d.TryGetValue("userId", out value))
            { m_user = (Users.Ref)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(Users.Ref), value); }
            value = d["x"];
            m_x = new XorInt(Convert.ToInt32(value), ctx);
            value = d["y"];
            m_y = new XorInt(Convert.ToInt32(value), ctx);
            value = d["rotation"];
            // Convert.ToBoolean accepts a stored bool or a convertible value such as a number,
            // where nonzero means true.
            m_rotation = Convert.ToBoolean(value);
            if (d.TryGetValue("productItem", out value))
            { m_productItem = (ProductItemModel)ObjSerializer.DeserializeImpl(ctx, typeof(ProductItemModel), value); }
            if (d.TryGetValue("buildStartedAt", out value))
            { m_buildStartedAt = (System.DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(System.DateTime), value); }
            if (d.TryGetValue("completedAt", out value))
            { m_completedAt = (System.DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(System.DateTime), value); }
            if (d.TryGetValue("collectedAt", out value))
            { m_collectedAt = (System.DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(System.DateTime), value); }
            if (d.TryGetValue("activeSkillInvokeAt", out value))
            { m_activeSkillInvokeAt = (System.DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(System.DateTime), value); }
            if (d.TryGetValue("abilities", out value))
            { m_abilities = (BuildingAbilities)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(BuildingAbilities), value); }
            // The hash may already arrive as a string; any other shape goes through the general
            // deserializer.
            if (d.TryGetValue("hash", out value)) { m_hash = (value is String) ? value as String : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), value); }
            if (d.TryGetValue("version", out value)) { m_version = new XorInt(System.Convert.ToInt32(value), ctx); }
        }

        public int id { get { return (int)m_id; } }
        /// <summary>
        /// Blank buildings count as finished from the start, so the timestamps below all return
        /// NotStarted.
        /// </summary>
        public override bool completed { get { return true; } }
        public override System.DateTime completedAt { get { return DateTimeUtil.NotStarted; } }
        public override System.DateTime collectedAt { get { return DateTimeUtil.NotStarted; } }
        public override System.DateTime buildStartedAt { get { return DateTimeUtil.NotStarted; } }

        public override Users.Ref user
        {
            get {
                // The fallback reference is cached, so repeated reads return the same object
                // instead of a new one each time.
                if( m_user == null ) { m_user = new Users.Ref(0); }
                return m_user;
            }
        }

        public BuildingModel BelongsToUser(string hash, UserModel user)
        {
            // Copies the parameter, position and rotation into a fresh model under the given hash
            // and owner, passing 0 as the last argument.
            var model = new BuildingModel(buildingParam, x, y, rotation, hash, user, 0);
            // Because completed is always true and buildStartedAt is always NotStarted here, the
            // new model comes out finished with no start time.
            model.completed = completed;
            model.buildStartedAt = buildStartedAt;
            return model;
        }

        public void EnterUserArea()
        {
            // COME_USER_AREA is emitted with no payload.
            Emit(EventType.COME_USER_AREA, null);
        }
    }
}
