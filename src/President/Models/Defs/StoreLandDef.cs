using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
	/// <summary>
	/// The land expansion on sale in the store, shown with its category's group name and icon. It
	/// is made from the constants (ConstantsDef.landDef) rather than loaded. Its price in points
	/// rises with every cell the user's area has grown past its initial size:
	/// landBase * (1 + landPriceArg1)^count. A limited one (the area is at its maximum) is shown
	/// locked.
	/// </summary>
	public class StoreLandDef : Def<StoreLandDef>, IStoreDef
	{
		private Def<StoreCategoryDef>.Ref m_category;
		private Def<LevelDef>.Ref m_level;
		private bool m_limited;

		public StoreLandDef()
		{
		}

		public StoreLandDef(Def<StoreCategoryDef>.Ref category, Def<LevelDef>.Ref level, bool limited)
		{
			m_category = category;
			m_level = level;
			m_limited = limited;
		}

		public bool limited { get { return m_limited; } }

		public StoreCategoryDef category { get { return m_category.Value; } }

		public string name { get { return category.group.title.sprite; } }

		public SpriteRepresentation icon { get { return category.group.icon; } }

		public LevelDef requiredLevel { get { return m_level.Value; } }

		public VipLevelDef requiredVipLevel { get { return null; } }

		public PriceModel GetPrice(UserModel user)
		{
			var constants = ConstantsDef.Instance;
			int count = ExtendLandActionExtensions.GetCountOfExtend(user, user.area.range);
			int point = (int)Math.Round(constants.landBase * Math.Pow(1.0 + constants.landIncreaseRate, count));
			return new PriceModel(0, 0, point);
		}

		/// <summary>
		/// The land item the user sees in the store: the limited one once the area has grown to its
		/// maximum size.
		/// </summary>
		public static IEnumerable<StoreLandDef> GetAll(UserModel user)
		{
			var constants = ConstantsDef.Instance;
			bool full = ExtendLandActionExtensions.GetCountOfExtend(user, user.area.range) >= ExtendLandActionExtensions.GetCountOfExtend(user, user.area.def.maxSize);
			return new[] { full ? constants.limitedLandDef : constants.landDef };
		}
	}
}
