/// <summary>
/// Six power-up list categories, implicitly numbered 0 through 5 in declaration order.
/// </summary>
public enum EN_POWERUP_LIST_TYPE
{
    POW = 0,
    TORQ,
    GRIP,
    DEALER,
    PARTS,
    CHARGE
}
