/*
 * Declares an empty MonoBehaviour and an empty attribute class.
 */
using UnityEngine;
using System;

namespace President {
	public class State : MonoBehaviour {
	}

	public class DestroyableStateAttribute : System.Attribute {}

}
