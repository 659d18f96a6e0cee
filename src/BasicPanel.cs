/*
 * Lets code ask a panel to close or go back by raising one of two events for subscribers to
 * handle.
 */
using UnityEngine;
using System;

public class BasicPanel : Panel
{
								/// <summary>
								/// Each delegate starts with an empty handler, so RequestClose and
								/// RequestBack can invoke it even when nobody has subscribed.
								/// </summary>
								private Action onRequestClose = delegate() {};
								private Action onRequestBack = delegate () {};
	
								public event Action OnRequestClose {
																add {
																								onRequestClose += value;
																}
																remove {
																								onRequestClose -= value;
																}
								}

								public event Action OnRequestBack
								{
																add
								{
																onRequestBack += value;
								}
																remove
								{
																onRequestBack -= value;
								}
								}

								public void RequestClose()
								{
																// Handlers run in the order they subscribed, and an
																// exception in one stops the ones after it.
																onRequestClose();
								}

	public void RequestBack(){
										onRequestBack();
								}

}
