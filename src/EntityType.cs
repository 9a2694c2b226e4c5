/// <summary>
/// The kinds of pooled objects; Pool keeps one pool per value.
/// </summary>
public enum EntityType
{
    Enemy,
    Item,
    BrokenCube,
    GiftCoin,
    SpringTree,
    WinterTree,
    LavaTree,
    SeaTree
}
