using UnityEngine;

using President.Models;

namespace President.Grid
{
	/// <summary>
	/// While another user is moving the building (temporaryMovingLocker held, see MarkerController),
	/// it is tinted with that owner's building colour, the way TemporaryBuildingOwnerColorController
	/// tints a temporary building; otherwise it shows untinted.
	/// </summary>
	public class BuildingOwnerColorController : BuildingHandler, IColorProvider
	{
		private ColorContainer m_color = new ColorContainer();
		ColorContainer IColorProvider.color { get { return m_color; } }

		private Locker m_temporaryMovingLocker;

		public Locker temporaryMovingLocker
		{
			get { return m_temporaryMovingLocker ?? (m_temporaryMovingLocker = new Locker(Refresh)); }
		}

		void Refresh()
		{
			if (!temporaryMovingLocker.isLocked || facade.session == null || buildingModel == null)
			{
				IColorProviderExtensions.UpdateColor(this, Color.white, 0.0f, 0.0f);
				return;
			}
			var user = buildingModel.user.GetValue(facade.session);
			if (user == null || user.IsSameUser(facade.session.user))
			{
				IColorProviderExtensions.UpdateColor(this, Color.white, 0.0f, 0.0f);
				return;
			}
			var c = user.buildingColor.color;
			// As for temporary buildings, a white owner colour stays untinted.
			IColorProviderExtensions.UpdateColor(this, c, 0.0f, c == Color.white ? 0 : 1);
		}

		protected override void OnReleaseImpl()
		{
			m_color = new ColorContainer();
			m_temporaryMovingLocker = null;
		}
	}
}
