/*
 * Game-wide constants. DISTANCE_FUNI is the spacing of the columns in world units: a hop to the
 * next column (1.2) stays under the egg's 1.25 high-arc threshold, a jump over one (2.4) passes it.
 * MUSIC_NAME_SOUND (sound files) and MUSIC_NAME_DISPLAY (shown names) are parallel: index = the
 * music index saved in the player's music data; the first three are owned from the start.
 */
public class Constants
{
    public const float DISTANCE_FUNI = 1.2f;

    public static readonly string[] MUSIC_NAME_SOUND =
    {
        "game_music01",
        "game_music02",
        "game_music03",
        "game_music04",
        "game_music05",
        "game_music06",
    };

    public static readonly string[] MUSIC_NAME_DISPLAY =
    {
        "Funi March",
        "Hop Step",
        "Egg Rock",
        "Sky Walk",
        "Jump Party",
        "Goal Rush",
    };

    public const string version = "1.0.0";
}
