/*
 * Registry that creates one FeatureController per FeatureType value up front and looks each one up
 * by the enum's integer value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Tutorial.Defs;
using Core;

namespace President.Models
{
	public class Features
	{
		public LimitPlotCustomInstruction limiter;

		private Dictionary<int,FeatureController> m_features = new Dictionary<int, FeatureController>();

		public Features()
		{
			foreach(var type in Enum.GetValues(typeof(FeatureType)).Cast<FeatureType>())
			{
				m_features[(int)type] = new FeatureController();
			}
		}

		public int param { get; set;}

		public FeatureController this[FeatureType type]
		{
			get
			{
				// The constructor adds an entry for every declared enum value, so the lookup
				// succeeds for any declared type.
				return m_features[(int)type];
			}
		}
	}
}
