// Store sent as store_id in GetStoreC2S/StoreShoppingC2S.
public enum StoreType
{
    None = 0,
    Normal = 1,
    PVP = 2,
    Elite = 3,
}
