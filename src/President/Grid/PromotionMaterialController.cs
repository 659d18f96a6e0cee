/*
 * Declares PromotionMaterialController, an empty class without fields or methods.
 */
using UnityEngine;
 
namespace President.Grid
{
	public class PromotionMaterialController
	{
	}
}
