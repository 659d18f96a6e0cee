/*
 * Empty class with only a parameterless constructor. It carries no data or behaviour.
 */
using UnityEngine;

//なにもねー
namespace President.Models {
    public class None {
        public None() {
            // nop
        }
    }
}
