/*
 * Mutable data for one sprite capture: the texture, its slab, and a finished flag that starts out
 * false.
 */
using UnityEngine;

namespace President.SpritePacker
{
	internal class CapturingContext
	{
		public Texture2D sprite;
		public Slab slab;
		public bool finished = false;
	}
}
