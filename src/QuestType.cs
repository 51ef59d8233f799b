/*
 * Kinds of quest goals, from distance and pickups to visiting themes. Values are implicit from
 * zero in declared order, so inserting a member renumbers every member after it.
 */
using UnityEngine;

public enum QuestType
{
    REACH_LANE,
    COLLECT_COINS,
    EXPLODE_BOMBS,
    ENEMIES_KILLED_BY_BOMB,
    ARROWS_HIT,
    BEAT_LAST_RUN,
    BEAT_HIGHSCORE,
    MOVE_BACKWARDS,
    REACH_LANE_RANDOM_CHARACTER,
    OWN_CHARACTERS,
    PAINT_TILES,
    VISIT_SOMEPLACE_GREEN,
    VISIT_SOMEPLACE_WARM,
    VISIT_SOMEPLACE_COLD,
    VISIT_MOON,
    VISIT_EGYPT,
    VISIT_CASINO,
    VISIT_UNDERWATER,
    VISIT_FARM,
    VISIT_DIGITAL
}
