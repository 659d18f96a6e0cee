using UnityEngine;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// One avatar of the visitor setting panel: its passport, the colours last chosen for it, and
	/// its model once LoadVisitor has made it.
	/// </summary>
	public class VisitorAvatarViewModel : ViewModel
	{
		public VisitorAvatarViewModel(int passportId)
		{
			this.passportId = passportId;
		}

		public int passportId { get; private set; }

		public int selectedColorIndex { get; set; }

		public int selectedSkinColorIndex { get; set; }

		/// <summary>
		/// Shown with the "new" badge.
		/// </summary>
		public bool isNew { get; set; }

		public bool markAsViewed { get; set; }

		/// <summary>
		/// The model, as soon as its making starts; visitorModel once it is loaded.
		/// </summary>
		public Grid.Visitor visitor { get; private set; }

		public Grid.Visitor visitorModel { get; private set; }

		public void LoadVisitor()
		{
			var def = Def<VisitorPassportDef>.Get(passportId);
			visitor = Grid.Visitor.Create(def.modelPath, VisitorPassportDef.clothTexPath(def.defaultClothColor), def.skinColors[def.defaultSkinColor].color, (model, holder, hasError) => {
				visitorModel = model;
				SetDirty();
			});
		}
	}

	/// <summary>
	/// One colour icon (skin or cloth) of the visitor setting panel; selecting it calls
	/// OnSelectIcon.
	/// </summary>
	public class ColorSelectViewModel : ViewModel
	{
		public enum ColorType
		{
			SKIN,
			CLOTH,
		}

		public ColorSelectViewModel(ViewModel parent, int colorIndex, ColorType type) : base(parent)
		{
			this.colorIndex = colorIndex;
			this.type = type;
		}

		public int colorIndex { get; private set; }

		public ColorType type { get; private set; }

		public bool isEnabled { get; set; }

		public Material iconMaterial { get; set; }

		public System.Action<ColorSelectViewModel> OnSelectIcon = x => { };

		public void Select()
		{
			if (isEnabled)
			{
				OnSelectIcon(this);
			}
		}
	}
}
