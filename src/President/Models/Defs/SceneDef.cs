/*
 * Defines tutorial scenes and the rules for starting or finishing them for a user. Each SceneDef
 * is named by its fileName, which also selects its Instructions asset, and carries rewards and
 * trigger conditions; SceneIndexer files named scenes for lookup by name. TryUnlockScene walks a
 * user's scene list. Each scene whose conditions pass either starts as a tutorial, when it has
 * instructions, or finishes at once. FINISH_SCENE events are emitted only after the whole list has
 * been processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;


namespace President.Models.Defs
{
	using President.Tutorial;

    [StaticSerializable]
    public class SceneDef : Def<SceneDef>, IValidatable, IStaticSerializable
	{
		[SerializableField("fileName"), Optional]
        protected TranslateModel m_fileName;
		/// <summary>
		/// The lists start empty, so a definition without the key has no rewards or conditions.
		/// </summary>
		[Optional, SerializableField("rewards")]
        protected List<Reward> m_rewards = new List<Reward>();
        [Optional, SerializableField("triggers")]
        protected List<TargetUserCondtion> m_conditions = new List<TargetUserCondtion>();
        #region Properties
        public List<Reward> rewards{ get {return m_rewards;}}
        public List<TargetUserCondtion> conditions{ get {return m_conditions;}}
        
        /// <summary>
        /// The scene name is the fileName text, so unnamed scenes have no instructions and are not
        /// indexed.
        /// </summary>
        public string name{ get {return m_fileName;}}
		public bool haveInstructions{get{return !string.IsNullOrEmpty(m_fileName);}}
        public Instructions instructions{get{return SerializableAsset<Instructions>.Get(m_fileName);}}
		#endregion
		
        #region Methods
        void IValidatable.Validate()
        {

        }
        
        /// <summary>
        /// rewards, triggers and fileName are optional, and id is required. A rewards or triggers
        /// value that is not an IList sets that list to null instead of keeping the empty default.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, object>;
            object v = null;
            
            if (d.TryGetValue("rewards", out v))
            {
                var l = v as IList;
             
                if (l == null)
                {
                    m_rewards = null;
                }
                else
                {
                    var cm_rewards = m_rewards = new List<Reward>(l.Count);
                    for (int i = 0; i < l.Count; ++i)
                    {
                        Reward tv = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), l[i]);
                         
                        cm_rewards.Add(tv);
                    }
                }
            }
            
            if (d.TryGetValue("triggers", out v))
            {
                var l = v as IList;
             
                if (l == null)
                {
                    m_conditions = null;
                }
                else
                {
                    var cm_conditions = m_conditions = new List<TargetUserCondtion>(l.Count);
                    for (int i = 0; i < l.Count; ++i)
                    {
                        TargetUserCondtion tv = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), l[i]);
                         
                        cm_conditions.Add(tv);
                    }
                }
            }
             
			if (d.TryGetValue("fileName", out v))
            {
                m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), v);
            }

            v = d["id"];
            m_id = new XorInt(Convert.ToInt32(v), ctx);

            if (d.TryGetValue("v", out v))
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(v), ctx);
            }
        }
        
        /// <summary>
        /// Hides the base Get; returns null when no scene with that name is indexed.
        /// </summary>
        public static new SceneDef Get(string name)
        {
            return Def<SceneDef>.Indexer<SceneIndexer>().Get(name);
        }
        #endregion
    }

    public class SceneIndexer : Indexer<SceneDef>
    {
        
        private Dictionary<string, object> m_dic = new Dictionary<string, object>();

        public SceneDef Get(string name)
        {
            object obj = null;
            m_dic.TryGetValue(name, out obj);
            return obj as SceneDef;
        }

        #region Methods
        public override void OnAddElement(SceneDef o)
        {
            if (!string.IsNullOrEmpty(o.name))
            {
                // A later scene with the same name replaces the earlier entry, and removal drops
                // whichever entry holds that name.
                m_dic[o.name] = o;
            }
        }

        public override void OnRemoveElement(SceneDef o)
        {
            if (!string.IsNullOrEmpty(o.name))
            {
                m_dic.Remove(o.name);
            }
        }
        #endregion
    }


    public static class SceneDefExtensions
    {
		static Logger logger = new Logger("def.scene.extensitons");
        
        /// <summary>
        /// A scene counts as finished when no entry in user.scenes has its id. An empty list
        /// therefore reports every scene finished, and a null list reports none.
        /// </summary>
        public static bool IsFinish(this SceneDef scene, UserModel user)
        {
            if (user.scenes == null)
                return false;

            return user.scenes.All(x => x.id != scene.id);
        }

        public static bool IsValidCondition(this List<TargetUserCondtion> conditions, UserModel user)
        {
            // A null or empty list passes.
            return conditions == null || conditions.All(cond => cond.IsValidWithoutProgress(user));
        }

        public static bool IsValidScene(this Session session, SceneDef scene)
        {
            // Outside the user's own city, a scene runs only if one of its conditions is an
            // IsOtherCityCondition.
            if (!session.isMyCity)
            {
                if (!scene.conditions.Any(y => y is IsOtherCityCondition))
                {
                    return false;
                }
            }
            return true;
        }
        
        public static void Remove(this List<Def<SceneDef>.Ref> scenes, SceneDef scene)
        {
            scenes.RemoveAll(x => x.id == scene.id);
        }

        public static void TryUnlockScene(this List<Def<SceneDef>.Ref> scenes, UserModel user)
        {
            List<SceneDef> enabledScenes = new List<SceneDef>();

            // Filtering a copy lets the list change during the loop. Because Where runs lazily, a
            // second ref whose id an earlier step already added to executingScenes is skipped.
            foreach (Def<SceneDef>.Ref scene in scenes.ToArray().Where(scene => (scene.Value.conditions.IsValidCondition(user) && !user.executingScenes.Contains(scene.id))))
            {
                var sceneDef = scene.Value;

                if (sceneDef.haveInstructions)
                {
                    // A scene that is not valid for the current session is neither started nor
                    // finished here.
                    if (!SceneDefExtensions.IsValidScene(Session.current, sceneDef))
                        continue;
                    
                    user.executingScenes.Add(sceneDef.id);
                    user.Emit(UserModel.EventType.START_TUTORIAL, sceneDef);
                }
                else
                {
                    // Scenes without instructions complete immediately, but their events wait
                    // until the loop ends.
                    Core.CompleteSceneExtensions.SceneFinish(user, sceneDef);
                    enabledScenes.Add(sceneDef);
                }
            }

            foreach(SceneDef s in enabledScenes)
            {
                user.Emit(UserModel.EventType.FINISH_SCENE, s);
            }
        }
    }
}
