/*
 * Overrides className so the inherited remote loader uses "CanvasFacebook".
 */
using UnityEngine;

namespace Facebook
{
	public class CanvasFacebookLoader : global::FB.RemoteFacebookLoader
	{
		protected override string className { get { return "CanvasFacebook"; } }
	}
}
