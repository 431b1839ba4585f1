/// <summary>
/// Four power-up quantity modes with explicit values 0 to 3, matching declaration order.
/// </summary>
public enum EN_PowerUpNumMode
{
    PowerUpNum1 = 0,
    PowerUpNum10 = 1,
    PowerUpNum100 = 2,
    PowerUpNumMax = 3
}
