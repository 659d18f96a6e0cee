/*
 * Declares field attributes: Optional carries temporary, notNull and generateDefault flags, and
 * TemporaryOptional is an Optional whose constructor sets temporary to true and leaves the other
 * flags false.
 */
using UnityEngine;
using System;
using System.Collections;

namespace President {

	public class NotEmptyAttribute : Attribute {

		public NotEmptyAttribute() {
		}
		
		public void Validate(object obj) {
			if(typeof(Array).IsInstanceOfType(obj) || typeof(IList).IsInstanceOfType(obj)) {	
			} else if(typeof(System.String).IsInstanceOfType(obj)) {
			} else if(typeof(System.Int32).IsInstanceOfType(obj)) {
			}
		}
	}
	
	public class OptionalAttribute : Attribute {
		public bool temporary;
		public bool notNull;
		public bool generateDefault;
	}
	
	/** OptionalAttributeの省略 */
	public class TemporaryOptionalAttribute : OptionalAttribute {
		public TemporaryOptionalAttribute() {
			this.temporary = true;
		}
	}
}
