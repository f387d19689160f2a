// Result codes of SellS2C ("res"; the errors show Localization "Sell_<code>").
public enum ErrorType
{
    NO_ERROR = 0,
    SoldNotEnough = 1,
    SoldItemNotExist = 2,
    SoldItemTypeError = 3,
    SoldItemNotEquiped = 4,
}
