/*
 * Compile-time integer constants under feature names, so any code that reads one gets the value
 * fixed at build time. AddHunt is 3, ChangeEventPanelLotteryPoint is 100, and the rest rise from
 * 0x65 (101) to 0x72 (114) in source order.
 */
namespace President.App
{
    public static class VersionNumber
    {
        public const int AddHunt = 3;
        public const int ChangeEventPanelLotteryPoint = 100;
        public const int ChangeActiveSkillTargetUser = 0x65;
        public const int FixProductItemInsufficient = 0x66;
        /// <summary>
        /// This constant shares 0x66 with FixProductItemInsufficient. Four names share 0x6b, so a
        /// value cannot be mapped back to a single name.
        /// </summary>
        public const int AnimalCaptureEvent = 0x66;
        public const int ThankYou = 0x67;
        public const int DontUseGroundInfo = 0x68;
        public const int EffectAddGenerateItemPassiveSkill = 0x69;
        public const int FriendHelp = 0x69;
        public const int PvPDeck = 0x6a;
        public const int SplitWaterways = 0x6b;
        public const int Layout = 0x6b;
        public const int effectPassiveFever = 0x6b;
        public const int TeamBattle = 0x6b;
        public const int helpHunt = 0x6c;
        public const int FirstTimeSkillBoost = 0x6c;
        public const int ProductHQ = 0x6f;
        public const int Fishing = 0x70;
        public const int AsiaRelease = 0x71;
        public const int UpdateInitialArea = 0x72;
    }
}
