/*
 * Static lookups over the banner stores: all banners ordered by priority, or one banner item by
 * id.
 */
using System.Collections.Generic;

public class BannerService
{
    private static CRUD<Banner> crudBanner = CRUDFactory.GetCRUDByModel<Banner>();
    private static CRUD<BannerItem> crudBannerItem = CRUDFactory.GetCRUDByModel<BannerItem>();

    public static List<Banner> GetAllBanner()
    {
        var bannerList = crudBanner.GetAll();
 
        // Ascending priority puts lower numbers first; List.Sort is unstable, so banners with
        // equal priority may come back in either order.
        bannerList.Sort((x, y) => Comparer<int>.Default.Compare(x.Priority, y.Priority));
        
        return bannerList;
    }

	public static BannerItem GetBannerItem(int id)
	{
		return crudBannerItem.FindById (id);			
	}
}
