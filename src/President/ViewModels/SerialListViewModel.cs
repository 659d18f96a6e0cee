using System;
using System.Collections.Generic;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The serial list of the settings: OnSelect gets the chosen serial with the code typed for it.
	/// </summary>
	public class SerialListViewModel : BasicViewModel
	{
		public Action<SerialModel, string> OnSelect;

		public SerialListViewModel(SerialListModel model)
		{
			this.model = model;
		}

		public SerialListModel model { get; private set; }

		public IEnumerable<SerialModel> serials { get { return model.serials; } }
	}
}
