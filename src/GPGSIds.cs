/// <summary>
/// Holds the string identifiers the games service uses for achievements and for one leaderboard,
/// which sits among them as leaderboard_disco_flip_leaderboard, while every achievement name ends
/// in _master. Referring to these names instead of raw strings turns a misspelled name into a
/// compile error rather than a bad id at run time. Being const, each value is baked into the
/// calling code at compile time, so editing one needs a rebuild of everything that uses it. The
/// order of members carries no meaning, and nothing here is computed or changed at run time.
/// </summary>
public static class GPGSIds
{
    public const string achievement_blinky_master = "YOUR_ACHIEVEMENT_ID_BLINKY_MASTER";
    public const string achievement_navy_seal_master = "YOUR_ACHIEVEMENT_ID_NAVY_SEAL_MASTER";
    public const string achievement_cupcake_master = "YOUR_ACHIEVEMENT_ID_CUPCAKE_MASTER";
    public const string achievement_chucky_master = "YOUR_ACHIEVEMENT_ID_CHUCKY_MASTER";
    public const string achievement_jrgen_master = "YOUR_ACHIEVEMENT_ID_JRGEN_MASTER";
    public const string achievement_mittens_master = "YOUR_ACHIEVEMENT_ID_MITTENS_MASTER";
    public const string achievement_hodja_master = "YOUR_ACHIEVEMENT_ID_HODJA_MASTER";
    public const string achievement_big_boss_master = "YOUR_ACHIEVEMENT_ID_BIG_BOSS_MASTER";
    public const string achievement_tusky_master = "YOUR_ACHIEVEMENT_ID_TUSKY_MASTER";
    public const string achievement_slugz_master = "YOUR_ACHIEVEMENT_ID_SLUGZ_MASTER";
    public const string achievement_lil_ted_master = "YOUR_ACHIEVEMENT_ID_LIL_TED_MASTER";
    public const string achievement_osiris_master = "YOUR_ACHIEVEMENT_ID_OSIRIS_MASTER";
    public const string achievement_archimedes_master = "YOUR_ACHIEVEMENT_ID_ARCHIMEDES_MASTER";
    public const string achievement_hopsalot_master = "YOUR_ACHIEVEMENT_ID_HOPSALOT_MASTER";
    public const string achievement_twiggy_master = "YOUR_ACHIEVEMENT_ID_TWIGGY_MASTER";
    public const string achievement_mr_cuddles_master = "YOUR_ACHIEVEMENT_ID_MR_CUDDLES_MASTER";
    public const string achievement_johanna_master = "YOUR_ACHIEVEMENT_ID_JOHANNA_MASTER";
    public const string achievement_sally_master = "YOUR_ACHIEVEMENT_ID_SALLY_MASTER";
    public const string achievement_funk_master_master = "YOUR_ACHIEVEMENT_ID_FUNK_MASTER_MASTER";
    public const string achievement_fluffy_master = "YOUR_ACHIEVEMENT_ID_FLUFFY_MASTER";
    public const string achievement_elton_master = "YOUR_ACHIEVEMENT_ID_ELTON_MASTER";
    public const string leaderboard_disco_flip_leaderboard = "YOUR_LEADERBOARD_ID_DISCO_FLIP";
    public const string achievement_wes__rob_master = "YOUR_ACHIEVEMENT_ID_WES_ROB_MASTER";
    public const string achievement_peanut_master = "YOUR_ACHIEVEMENT_ID_PEANUT_MASTER";
    public const string achievement_hightower_master = "YOUR_ACHIEVEMENT_ID_HIGHTOWER_MASTER";
    public const string achievement_webster_master = "YOUR_ACHIEVEMENT_ID_WEBSTER_MASTER";
    public const string achievement_megan_master = "YOUR_ACHIEVEMENT_ID_MEGAN_MASTER";
    public const string achievement_sputnik_master = "YOUR_ACHIEVEMENT_ID_SPUTNIK_MASTER";
    public const string achievement_mickey_master = "YOUR_ACHIEVEMENT_ID_MICKEY_MASTER";
    public const string achievement_ted_zeppelin_master = "YOUR_ACHIEVEMENT_ID_TED_ZEPPELIN_MASTER";
    public const string achievement_bense_master = "YOUR_ACHIEVEMENT_ID_BENSE_MASTER";
    public const string achievement_piggy_master = "YOUR_ACHIEVEMENT_ID_PIGGY_MASTER";
    public const string achievement_massive_mike_master = "YOUR_ACHIEVEMENT_ID_MASSIVE_MIKE_MASTER";
    public const string achievement_jacques_master = "YOUR_ACHIEVEMENT_ID_JACQUES_MASTER";
    public const string achievement_tyrion_master = "YOUR_ACHIEVEMENT_ID_TYRION_MASTER";
    public const string achievement_frosty_master = "YOUR_ACHIEVEMENT_ID_FROSTY_MASTER";
    public const string achievement_die_hard_master = "YOUR_ACHIEVEMENT_ID_DIE_HARD_MASTER";
    public const string achievement_bobo_master = "YOUR_ACHIEVEMENT_ID_BOBO_MASTER";
    public const string achievement_block_amok_master = "YOUR_ACHIEVEMENT_ID_BLOCK_AMOK_MASTER";
}
