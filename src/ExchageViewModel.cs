/*
 * Wraps a PurchaseModel as a ViewModel that exposes its image, price text, gold amount and product
 * id read-only, plus a purchase command field.
 */
using UnityEngine;
using President;
using President.ViewModels;
using President.Models;

public class ExchageViewModel : ViewModel {

	PurchaseModel	m_model;

	public ExchageViewModel( PurchaseModel model ) {
		m_model = model;
	}

	public SpriteRepresentation image{
		get{
			return m_model.image;
		}
	}

	public string price{
		get{
			return m_model.priceText;
		}
	}

	public int gold{
		get{
			return m_model.gold;
		}
	}
	
	public string productId{
		get{
			return m_model.productId;
		}
	}

	/// <summary>
	/// Stays null until outside code assigns it.
	/// </summary>
	public Command OnPurchase;
}
