using Core;
using UnityEngine;
using President;
using President.Models.Defs;

namespace Core
{
    static class LevelExtensions
    {
        public static int GetPeople(this Def<LevelDef>.Ref level)
        {
            return level.SafeValue.GetPeople();
        }

        /// <summary>
        /// A null level counts as 0 people.
        /// </summary>
        public static int GetPeople(this LevelDef level)
        {
            return level == null ? 0 : level.people;
        }

        /// <summary>
        /// A null level has value 0.
        /// </summary>
        public static int GetValue(this LevelDef level)
        {
            return level == null ? 0 : level.value;
        }

    }
}
