/// <summary>
/// Four power-up modes, each given an explicit value from 0 to 3.
/// </summary>
public enum EN_PowerUpMode
{
    PowerUpMyCar = 0,
    PowerUpCarShop = 1,
    PowerUpPartsShop = 2,
    PowerUpPurchace = 3
}
