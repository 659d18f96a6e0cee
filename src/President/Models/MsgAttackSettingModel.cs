/*
 * Adds nothing to MsgSettingModel and inherits its host list and token unchanged.
 */
namespace President.Models {
    public class MsgAttackSettingModel : MsgSettingModel {
        public MsgAttackSettingModel() {
            // nop
        }
    }
}
