/*
 * A grid state shown while a building's active skill is waiting to be used. It switches input to
 * plotting mode and falls back to the normal state as soon as the building can no longer invoke
 * its skill. When it leaves without Used having been called, it prepares the skill again.
 */
namespace President.Grid
{
    using President.Models;
    
    public class ActiveSkillViewer : GridManipulator
    {
        
        BuildingModel m_skillBuilding;
        
        bool m_invokeSkill;
        
        public bool invokeSkill
        {
            get
            {
                return this.m_invokeSkill;
            }
        }
        
        public void SetUp(BuildingModel building)
        {
            this.m_skillBuilding = building;
        }
        
        protected override void EnterImpl()
        {
            base.EnterImpl();
        }
        
        void Update()
        {
            // SetUp must have been called before this state becomes active, because the building
            // is read every frame here.
            if (this.isActiveState && !this.m_skillBuilding.CanInvokeActiveSkill())
            {
                this.manager.StartNormal();
            }
        }
        
        protected override void LeaveImpl()
        {
            // m_invokeSkill is set only by Used and is never cleared, so once Used is called this
            // viewer no longer prepares the skill on leave.
            if (!this.m_invokeSkill)
            {
                this.m_skillBuilding.PrepareActiveSkill();
            }
            base.LeaveImpl();
        }
        
        public void Used()
        {
            this.m_invokeSkill = true;
        }
        
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();
            gridInput.SetMode(false, false, true, true, false);
        }
    }
}
