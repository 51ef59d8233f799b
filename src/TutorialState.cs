/*
 * Tutorial milestones and onboarding steps, used as keys for completion tracking.
 */
using UnityEngine;

public enum TutorialState
{
    TUTORIAL_MODULE_COMPLETED,
    TUTORIAL_SEQUENCE_A_COMPLETED,
    TUTORIAL_SEQUENCE_B_COMPLETED,
    TUTORIAL_SEQUENCE_C_COMPLETED,
    FREE_GIFT_TAKEN,
    CHARACTER_UNLOCKED,
    HOUSE_ENTERED,
    CLOSET_VISITED
}
