/*
 * Base class for the click commanders: it sends m_command and an optional argument to the
 * BindingContext that GetComponentInParents finds from this object.
 */
using UnityEngine;

namespace President.Binders
{		
	public class Commander : MonoBehaviour
	{
		[SerializeField]
		protected string m_command;

		protected void Invoke()
		{
			Invoke(null);
		}

		protected void Invoke(object arg)
		{
			var context = this.gameObject.GetComponentInParents<BindingContext>();
			context.Invoke(m_command, arg);
		}
	}
}
