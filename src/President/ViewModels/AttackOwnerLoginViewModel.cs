/*
 * Supplies the login prompt for an attack owner: the company's secretary specialist sprite and the
 * localized ATTACK_OWNER_LOGIN message.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.ViewModels
{
	public class AttackOwnerLoginViewModel : ViewModel
	{
		private readonly CompanyDef m_company;
		public AttackOwnerLoginViewModel(CompanyDef company)
		{
			m_company = company;
		}

		public SpriteRepresentation character { get { return SpriteRepresentation.Specialist(m_company.secretaryIconName); } }

		public string message { get { return GameString.GetString(Message.Common_msg.ATTACK_OWNER_LOGIN); } }
	}
}
