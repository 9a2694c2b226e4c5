/// <summary>
/// SeasonController stores unlocked seasons as the digits 1 to 4; 0 means none chosen yet.
/// </summary>
public enum Season
{
    Invalid = 0,
    Spring = 1,
    Winter = 2,
    Lava = 3,
    Sea = 4
}
