/// <summary>
/// Three power-up states, implicitly numbered 0, 1 and 2 in declaration order.
/// </summary>
public enum EN_POWERUP_STATE
{
    NONVIEW = 0,
    NONOPEN,
    ACTIVE
}
