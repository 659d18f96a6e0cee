/// <summary>
/// Each of the five enums numbers the fields of one animation record, starting with ID at zero.
/// MAX_NUM comes right after the last field, so it equals that record's field count.
/// </summary>
internal enum AniPathData {
    ID_INDEX = 0,
    STARTX_INDEX = 1,
    STARTY_INDEX = 2,
    ENDX_INDEX = 3,
    ENDY_INDEX = 4,
    DELAY_INDEX = 5,
    TIME_INDEX = 6,
    EASETYPE_INDEX = 7,
    /// <summary>
    /// Eight, one past EASETYPE_INDEX at 7.
    /// </summary>
    MAX_NUM = 8
}
/// <summary>
/// Rotate-shake has only speed and delay, with no time or ease field, so MAX_NUM is 3.
/// </summary>
internal enum AniRotateShakeData {
    ID_INDEX = 0,
    SPEED_INDEX = 1,
    DELAY_INDEX = 2,
    MAX_NUM = 3
}
internal enum AniRotateToData {
    ID_INDEX = 0,
    START_INDEX = 1,
    END_INDEX = 2,
    DELAY_INDEX = 3,
    TIME_INDEX = 4,
    EASETYPE_INDEX = 5,
    MAX_NUM = 6
}
internal enum AniShakenessData {
    ID_INDEX = 0,
    ISVERTICAL_INDEX = 1,
    RANGE_INDEX = 2,
    DELAY_INDEX = 3,
    TIME_INDEX = 4,
    MAX_NUM = 5
}
internal enum AniScaleToData {
    ID_INDEX = 0,
    START_INDEX = 1,
    END_INDEX = 2,
    DELAY_INDEX = 3,
    TIME_INDEX = 4,
    EASETYPE_INDEX = 5,
    MAX_NUM = 6
}
