/// <summary>
/// Game state shared by the scenes of one run.
/// </summary>
public static class GameConstants
{
    public static int selectedLevel = 1;
    // Levels 1 to 10 are built; from this level on they are progressive.
    public static int progressiveLevel = 11;
    public static int progressiveLevelEnemyStartCount = 3;
    public static int aliveCount;
    public static int playerKillCount;
    public static int currentBattleCount;
    public static int tutorialIncremental;
    public static int Distance;

    public static bool isOffLineMode;
    public static bool isTutorialMode;
    public static bool isLevelcomplete;
    public static bool isReload;
    // True during the pre-match sandbox phase of an online match.
    public static bool sandBoxMode = true;
    public static bool shouldStartStormEye;
    public static bool stormEyeFlag;
}
