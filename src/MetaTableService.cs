/// <summary>
/// The master tables that the server fills through sync_master_data.
/// </summary>
public static class MetaTableService
{
    /// <summary>
    /// Called before the master data fetch: when a master table is empty (a fresh or replaced
    /// database, or a table new to this version), the stored data version is reset to 0 so the
    /// fetch brings every row again.
    /// </summary>
    public static void ForceFullTable()
    {
        int[] counts = {
            CRUDFactory.GetCRUDByModel<Item>().Count(),
            CRUDFactory.GetCRUDByModel<Magic>().Count(),
            CRUDFactory.GetCRUDByModel<Souvenir>().Count(),
            CRUDFactory.GetCRUDByModel<Tsukumon>().Count(),
            CRUDFactory.GetCRUDByModel<PlayerLevel>().Count(),
            CRUDFactory.GetCRUDByModel<News>().Count(),
            CRUDFactory.GetCRUDByModel<SerialCodeReward>().Count(),
            CRUDFactory.GetCRUDByModel<PointPackage>().Count(),
            CRUDFactory.GetCRUDByModel<Banner>().Count(),
            CRUDFactory.GetCRUDByModel<BannerItem>().Count()
        };
        if (System.Array.IndexOf(counts, 0) >= 0 && StorageManager.GetDataVersion() != 0)
        {
            Logger.d("[MetaTable] a master table is empty: full fetch");
            StorageManager.SetDataVersion(0);
        }
    }
}
