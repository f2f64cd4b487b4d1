/*
 * Holds the identifiers for the game's leaderboard and achievements as compile-time string
 * constants.
 */
using GooglePlayGames.BasicApi;

public static class Leaderboard
{
    public const string achievement_over_9000 = "ACHIEVEMENT_OVER_9000_ID";
    /// <summary>
    /// The only leaderboard id here; every other constant names an achievement.
    /// </summary>
    public const string leaderboard_hobo_defence = "LEADERBOARD_HOBO_DEFENCE_ID";
    public const string achievement_invincible = "ACHIEVEMENT_INVINCIBLE_ID";
    public const string achievement_first_pet = "ACHIEVEMENT_FIRST_PET_ID";
    public const string achievement_true_friend = "ACHIEVEMENT_TRUE_FRIEND_ID";
    public const string achievement_traitor = "ACHIEVEMENT_TRAITOR_ID";
    public const string achievement_not_a_newbie_anymore = "ACHIEVEMENT_NOT_A_NEWBIE_ANYMORE_ID";
    public const string achievement_terminator = "ACHIEVEMENT_TERMINATOR_ID";
    public const string achievement_5p4c3_h0b0 = "ACHIEVEMENT_5P4C3_H0B0_ID";
    public const string achievement_first_frag = "ACHIEVEMENT_FIRST_FRAG_ID";
    public const string achievement_ultimate_survivor = "ACHIEVEMENT_ULTIMATE_SURVIVOR_ID";
    public const string achievement_good_friend = "ACHIEVEMENT_GOOD_FRIEND_ID";
    /// <summary>
    /// GameController passes literal strings equal to some of these values rather than the
    /// constants, so editing a value here does not change those calls.
    /// </summary>
    public const string achievement_newbie = "ACHIEVEMENT_NEWBIE_ID";
    public const string achievement_hobo_with_lazergun = "ACHIEVEMENT_HOBO_WITH_LAZERGUN_ID";
    public const string achievement_survivor = "ACHIEVEMENT_SURVIVOR_ID";
}
