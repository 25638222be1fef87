/*
 * The game's shared enums. Values stored in data files and PlayerPrefs are cast from ints (map
 * and tutorial tables, character table, saved stage medals, language, account), so the member
 * order is part of the data format: do not reorder.
 */

public enum eSceneType
{
    HOME,
    GAME,
}

public enum eGameSceneState
{
    LOADING,
    FloorScene,
    GameScene,
}

public enum eGameState
{
    None,
    Begin,
    Playing,
    Pause,
    Win,
    Lose,
    Revive,
}

public enum eBallState
{
    None,
    Idle,
    Jump,
    JumpDefault,
    Down,
    Up,
    Die,
    FallDown,
}

// Column of the character table: 0 plain funi, 1 switch funi, 2 spring funi, 3 enemy, 4-6 goals.
public enum eCharacterType
{
    Character,
    Switch,
    Spring,
    Enemy,
    Goal_Easy,
    Goal_Medium,
    Goal_Hard,
}

public enum eCharacterState
{
    None,
    Idle,
}

// Ordered: a better clear compares greater.
public enum eStageClearType
{
    None,
    Easy,
    Medium,
    Hard,
}

public enum eTutorialState
{
    None,
    Guide,
    Dialog,
    Idle,
}

public enum eTutorialType
{
    Begin,
    Guide,
    ShowDialog,
}

// The stored default (2) is neither language: nothing chosen yet.
public enum eLanguageType
{
    English,
    Japanese,
}

public enum eDeviceType
{
    iOS,
}

public enum eAccountType
{
    Guest,
}

public enum eMusicComponentState
{
    Selected,
    NoSelected,
    NotBuy,
}

public enum eLuckyChanceState
{
    Default,
    ChoiceFuni,
    ShowResult,
}

public enum eObjectType
{
    None,
    Scene,
}

public enum eObjectDestroyType
{
    Memory,
    Normal,
    UnloadAll,
}

// The kinds of panel element, named by the "(Type)" prefix of a panel object's name.
public enum EElementType
{
    Button,
    Text,
    Sprite,
    Slider,
    DynamicComponent,
}
