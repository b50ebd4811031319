/*
 * Enumerates fifteen award identifiers, numbered 0 to 14 in declaration order.
 */
using UnityEngine;

public enum AchievementTypes
{
	AWARD_1 = 0,
	AWARD_2 = 1,
	AWARD_3 = 2,
	AWARD_4 = 3,
	AWARD_5 = 4,
	AWARD_6 = 5,
	AWARD_7 = 6,
	AWARD_8 = 7,
	AWARD_9 = 8,
	AWARD_10 = 9,
	AWARD_11 = 10,
	AWARD_12 = 11,
	AWARD_13 = 12,
	AWARD_14 = 13,
	AWARD_15 = 14
}
