/*
 * Builds the view of one gacha set. The constructor turns the set's item list into a fixed row of
 * item view models. The other properties expose the set's artwork, text and dates, and which of
 * three layout sizes fits its item count.
 */
using System.Collections.Generic;
using Assets.President.ViewModels;
using President.Models;
using President.ViewModels;
using UnityEngine;

namespace Assets.President.ViewModels
{
	public class GachaSetViewModel : ViewModel
	{
		GachaItemSetModel m_model;

		public GachaSetViewModel( GachaItemSetModel model )
		{
			m_model = model;
			items = new List<GachaItemViewModel>( 12 );
			// Always creates 18 entries and pads positions past the end of the model's list with
			// null-model items, so the view can bind a fixed number of slots.
			for (int i = 0; i < 18; i++) {
				var item = new GachaItemViewModel(this, model.items.Count <= i ? null : model.items[i]);
				items.Add(item);
			}
		}

		public List<GachaItemViewModel> items {
			get;
			set;
		}

		public global::President.SpriteRepresentation backImage { get { return global::President.SpriteRepresentation.Common( m_model.filename ); } }

		public string description { get { return m_model.description; } }

		public string startDate { get { return LanguageHelper.FormatDateTimeSort( m_model.startDateTime ); } }

		public string endDate { get { return LanguageHelper.FormatDateTimeSort( m_model.endDateTime ); } }

		/// <summary>
		/// Exactly one of item6, item12 and item18 is true: 5 items gives item6, 9 gives item12 and
		/// 15 gives item18.
		/// </summary>
		public bool item6 { get { return m_model.items.Count <= 6; } }
		public bool item12 { get { return !item6 && m_model.items.Count <= 12; } }
		public bool item18 { get { return m_model.items.Count > 12; } }

	}
}
