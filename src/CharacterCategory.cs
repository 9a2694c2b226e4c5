/// <summary>
/// Rarest last: Characters sorts by this order, and the slot machine's groups sit 90 degrees apart
/// in it.
/// </summary>
public enum CharacterCategory
{
    COMMON,
    RARE,
    UNIQUE,
    UNICORN
}
