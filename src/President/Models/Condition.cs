/*
 * Defines the base of the mission and skill conditions, which the serializer picks by the string
 * "type" key into a ConditionType subclass. Condition holds the shared id, the incrementable flag
 * and the target value. Its virtual hooks return neutral defaults (empty text, null icon, no
 * effect) for subclasses to override. Condition<T> adds IsValid, which either trusts a recorded
 * progress value or measures the model through GetCurrentValue. TargetUserCondtion fixes T to
 * UserModel.
 */
using System;
using UnityEngine;
using Models = President.Models;
using Defs = President.Models.Defs;
using Stopwatch = System.Diagnostics.Stopwatch;
using President;
using UnityEngine.SceneManagement;

namespace President.Models
{
    /// <summary>
    /// 条件の基底クラス
    /// </summary>
    [SuperClass(typeof(ConditionType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class Condition : IValidatable
    {
        protected Condition()
        {
        }

        /// <summary>
        /// ログ
        /// </summary>
        public static Logger logger = new Logger("ingame.mission");

        /// <summary>
        /// IDが重複しないか決定するためのUniqueKey
        /// </summary>
        [SerializableField("id")]
        [Optional(notNull = true)]
        public int id;

        /// <summary>
        /// 進捗を加算していく条件か
        /// </summary>
        [SerializableField("incrementable")]
        [Optional]
        public bool incrementable;

        /// <summary>
        /// 指定値
        /// </summary>
        [SerializableField("value")]
        [Optional]
        protected XorInt m_value = 1;

        /// <summary>
        /// 指定値
        /// </summary>
        public int value { get { return m_value; } }

        /// <summary>
        /// 指定値を取得するためのメソッド
        /// 現状Preview
        /// </summary>
        /// <returns></returns>
        public virtual int GetTargetValue()
        {
            // m_value starts at 1, so a condition whose data lacks "value" targets 1; many
            // subclasses override this to return 1 regardless.
            return value;
        }

        /// <summary>
        /// 指定パラメータの時に進捗状態を更新する。
        /// 或いは指定パラメータかを検証し、進捗状態を更新する為にModelに更新情報を登録する。
        /// ※ この関数は任意的に呼ばれる上、呼ばれ方が不定なので、状態の変更は行わず、あくまでModelの情報の変更を行うこと。
        /// </summary>
        /// <param name="param"></param>
        /// <param name="model"></param>
        public virtual void Progress(object param, MissionConditionProgressModel model)
        {
        }

        /// <summary>
        /// 指定パラメータに対して進捗状態を更新する判定を行う
        /// </summary>
        /// <param name="param"></param>
        public virtual bool CanProgress(object param)
        {
            // By default only conditions marked incrementable accept progress parameters.
            return incrementable;
        }

        /// <summary>
        /// 説明文を返すメソッド
        /// </summary>
        /// <returns></returns>
        public virtual string GetDescription()
        {
            // Empty by default, so callers get an empty string rather than null unless a subclass
            // overrides it.
            return string.Empty;
        }

        /// <summary>
        /// スキル向けの説明文を返すメソッド
        /// </summary>
        /// <returns></returns>
        public virtual string GetSkillDescription()
        {
            return string.Empty;
        }

        /// <summary>
        /// ミッション進捗状況を返すメソッド
        /// </summary>
        /// <returns></returns>
        public virtual string GetProgressDescription(MissionModel mission)
        {
            return string.Empty;
        }

        /// <summary>
        /// アイコンを返すメソッド
        /// </summary>
        /// <returns></returns>
        public virtual SpriteRepresentation GetIcon()
        {
            // Null when a condition has no icon.
            return null;
        }

        /// <summary>
        /// 検証するメソッド
        /// </summary>
        public virtual void Validate()
        {
        }

        /// <summary>
        /// Reports whether target is affected by this condition as seen from self; false unless a
        /// subclass overrides it.
        /// </summary>
        public virtual bool IsEffected(BuildingModel self, BuildingModel target)
        {
            return false;
        }
    }

    public abstract class Condition<T> : Condition
    {
        public abstract int GetCurrentValue(T model);

        protected Condition() : base() { }

        public bool IsValid(T model, MissionConditionProgressModel progress)
        {
            // An incrementable condition with a progress record ignores the model: with a target
            // of 5 and a valid start value, progress 3 fails and progress 5 passes.
            if (this.incrementable && progress != null)
            {
                return progress.hasValidStartValue && progress.value >= this.GetTargetValue();
            }

            // Otherwise the model's current state is measured; a 0/1 condition with target 1
            // passes only when GetCurrentValue returns 1.
            var current = this.GetCurrentValue(model);
            var target = this.GetTargetValue();
            return current >= target;
        }

        public bool IsValidWithoutProgress(T model)
        {
            // Passing null skips the progress branch, so even incrementable conditions are judged
            // on the model's current state.
            return this.IsValid(model, null);
        }
    }

    /// <summary>
    /// ユーザに依存する条件
    /// </summary>
    public abstract class TargetUserCondtion : Condition<UserModel>
    {
        protected TargetUserCondtion() : base() { }
    }
}
