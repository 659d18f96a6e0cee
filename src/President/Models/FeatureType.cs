/*
 * Forty feature kinds with implicit values, from MOVE_BUILDING as 0 to
 * SCHEDULE_OPEN_BUILDING_STORAGE as 39; for example, GRID_INPUT is 28. Any numeric value that is
 * stored or sent follows member order, so inserting or reordering a member shifts every value
 * after it.
 */
namespace President.Models
{
    public enum FeatureType
    {
        MOVE_BUILDING,
        PRODUCE,
        CHANGE_GENERATE_SPRITE,
        CANCEL_COMPLETE_BUILDING,
        SELL_BUILDING,
        STORAGE_BUILDING,
        CANCEL_PLOT,
        COMMIT_PLOT,
        ROTATE_PLOT,
        ACCEPT_MISSION,
        LIMIT_PLOT_AROUND_ROAD,
        LIMIT_PLOT_AROUND_HOUSE,
        LIMIT_PLOT_AROUND_RESOURCES,
        LIMIT_PLOT_CUSTOM,
        FORCE_BUYOUT_SUCCESS,
        SELECT_BUILDING,
        UNSELECT_BUILDING,
        SELECT_FIELD,
        LIFTUP_ANIMATED_BUTTONS,
        GET_STAFF,
        HIDE_PANEL,
        AUTO_FOCUS_PLACABLE_POSITION,
        COLLECT_MOB,
        SHOW_QUEST_CLEAR,
        BUY_FREE,
        DRAG_BUILDING,
        MOVE_CAMERA,
        SHORTAGE_COLLECT,
        GRID_INPUT,
        COLLECT_INPUT,
        ACTIVE_SKILL,
        BUYOUT,
        OPEN_GACHA,
        USE_GOLD,
        COMPLETE_BUILDING,
        BACK,
        LEVELUP_BUILDING,
        HIDE_PLOT_BUTTON,
        CREATE_MOB,
        SCHEDULE_OPEN_BUILDING_STORAGE
    }
}
