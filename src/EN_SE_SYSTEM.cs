/// <summary>
/// Eleven system SE identifiers with explicit values 0 through 10, so each value is unique.
/// </summary>
public enum EN_SE_SYSTEM
{
    SE_PIKO_OK = 0,
    SE_COIN = 1,
    SE_FIRE = 2,
    SE_ENGINE_LO = 3,
    SE_ENGINE_HI = 4,
    SE_BUONUS = 5,
    SE_UPGRADE = 6,
    SE_EVENT_RACE = 7,
    SE_START_COUNT = 8,
    SE_START_GO = 9,
    SE_RACE_WIN = 10
}
