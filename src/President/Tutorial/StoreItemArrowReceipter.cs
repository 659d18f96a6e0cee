/*
 * Arrow target on a store building tab that matches arrow-on-store-item instructions against the
 * tab's data. It always asks to be shown.
 */
using UnityEngine;


using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class StoreItemArrowReceipter : TutorialArrowReceipter {

        IStoreItem item
        {
            get { return GetComponent< BuildingTab >().Data; }
        }

		public override bool Match(ArrowInstruction inst)
		{
			ArrowOnStoreItemInstruction arrowOnStoreInst = inst as ArrowOnStoreItemInstruction;

			if (arrowOnStoreInst != null)
      		{
				// A land instruction matches any tab holding a land definition; otherwise the
				// data, read as a building definition, must equal the instruction's item.
				if (arrowOnStoreInst.land)
				{
					return item is StoreLandDef;
				}
				else
				{
					return (item as StoreBuildingDef) == arrowOnStoreInst.item;
				}				
			}	

			return false;
		}

		public override bool ShouldShow()
        {
            return true;
        }
	}
}
