/*
 * Adds no members; its behaviour is what RConditionManager provides.
 */
using UnityEngine;

public class AttendanceRewardManager : RConditionManager
{
}
