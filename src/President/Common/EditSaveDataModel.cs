using System.Collections.Generic;
using System.IO;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Common
{
    /// <summary>
    /// A saved layout of an area (edit mode): where each building stood, with a screenshot of it.
    /// Kept in the player's preferences.
    /// </summary>
    public class EditSaveDataModel
    {
        [SerializableField("id")]
        public int id;

        [SerializableField("areaId")]
        public int areaId;

        [SerializableField("name")]
        public string name;

        [SerializableField("buildings")]
        public List<BuildingSaveDataModel> buildings = new List<BuildingSaveDataModel>();

        private string screenShotPath
        {
            get { return Path.Combine(Application.persistentDataPath, string.Format("layout_{0}_{1}.png", areaId, id)); }
        }

        public void WriteScreenShot(byte[] png)
        {
            File.WriteAllBytes(screenShotPath, png);
        }

        /// <summary>
        /// The screenshot taken when the layout was saved, or null when there is none.
        /// </summary>
        public byte[] ReadScreenShow()
        {
            return File.Exists(screenShotPath) ? File.ReadAllBytes(screenShotPath) : null;
        }
    }

    /// <summary>
    /// One building of a saved layout: which building (or, for one not placed yet, which kind)
    /// and where it stands.
    /// </summary>
    public class BuildingSaveDataModel
    {
        [SerializableField("building")]
        public CollectionManager<BuildingModel>.Ref building = new CollectionManager<BuildingModel>.Ref();

        [SerializableField("param")]
        protected Def<BuildingParameterDef>.Ref m_param;

        [SerializableField("x")]
        public int x;

        [SerializableField("y")]
        public int y;

        [SerializableField("rotate")]
        public bool rotate;

        public BuildingSaveDataModel()
        {
        }

        public BuildingSaveDataModel(BuildingModel model)
        {
            building = new CollectionManager<BuildingModel>.Ref(model.hash);
            m_param = model.buildingParam.Reference;
            x = model.x;
            y = model.y;
            rotate = model.rotation;
        }

        public Def<BuildingParameterDef>.Ref param
        {
            get { return m_param; }
            set { m_param = value; }
        }

        /// <summary>
        /// Whether this entry stands for the building: the same building, or, for an entry with no
        /// building, one of the same kind.
        /// </summary>
        public bool Hit(BuildingModel model)
        {
            if (!string.IsNullOrEmpty(building.hash))
            {
                return building.hash == model.hash;
            }
            return param.id == model.buildingParam.id;
        }

        /// <summary>
        /// Puts the building where this entry says.
        /// </summary>
        public void Apply(BuildingModel model)
        {
            model.Modify(new Vector2(x, y), rotate);
        }
    }
}
