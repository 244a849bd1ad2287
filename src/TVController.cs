/*
 * Loads banner images onto the room TV and turns taps on the TV into the banner's action. Start
 * runs LoadTexture unless the config's isApply flag is set. LoadTexture fetches each matching
 * banner item's image one after another and hands the finished textures to RoomManager.
 * OnMouseDown later reads bannerItems at RoomManager's current TV index, so the item list and the
 * texture array must stay in matching order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TVController : ManualSingletonMono<TVController>
{
    public Texture defaultTexture;
    public Anchor3D button;
    public List<BannerItem> bannerItems = new List<BannerItem>();

    void Start()
    {
        if (!SingletonMono<GameConfig>.Instance.isApply)
            StartCoroutine(LoadTexture());
    }

    IEnumerator LoadTexture()
    {
        Device thisDevice = Device.ALL;
        thisDevice = Device.ANDROID;

        List<Banner> banners = BannerService.GetAllBanner();
        List<Texture> bannerTextures = new List<Texture>();

        foreach (Banner b in banners)
        {
            // Only banners for every device or for Android are used; banners for other devices add
            // nothing.
            if (b.Device == Device.ALL || b.Device == thisDevice)
            {
                foreach (int bannerItemId in b.ItemList)
                {
                    var bi = BannerService.GetBannerItem(bannerItemId);
                    long imageId = bi.Image;
                    string url = ResourceService.GetResourceLink(imageId, true);
                    TextureLoader t = TextureLoader.CreateLoader();

                    // Each load is awaited before the next starts, and the item and its texture
                    // are added in the same callback, so bannerItems[i] always belongs to texture
                    // i.
                    yield return StartCoroutine(t.Load(url, res =>
                    {
                        bannerItems.Add(bi);
                        bannerTextures.Add(res);
                    }));
                }
            }
        }

        RoomManager.Instance.tvImages = bannerTextures.ToArray();
    }

    void OnMouseDown()
    {
        // With no loaded items, or while the TV still shows the default texture, a tap just opens
        // a fixed web page.
        if (SingletonMono<GameConfig>.Instance.isApply || bannerItems.Count == 0
            || RoomManager.Instance.tvRenderer.material.mainTexture == defaultTexture)
        {
            Application.OpenURL("https://twitter.com/example_account");
            return;
        }

        if (!button.IsShow)
            return;

        ActionType actionType = bannerItems[RoomManager.Instance.curTvTexture].ActionType;
        List<object> actionLink = bannerItems[RoomManager.Instance.curTvTexture].ActionLink;

        string devLink = string.Empty;
        // The first link whose device_type parses as Android or ALL wins; with none, devLink stays
        // empty.
        foreach (object link in actionLink)
        {
            Dictionary<string, object> dictLink = link as Dictionary<string, object>;
            Device device = Parser.ParseEnum<Device>(Parser.GetString(dictLink, "device_type", string.Empty));
            if (device == Device.ANDROID
                || device == Device.ALL)
            {
                devLink = Parser.GetString(dictLink, "action_link", string.Empty);
                break;
            }
        }

        if (actionType == ActionType.CHANGE_PAGE)
        {
            try
            {
                // A devLink that does not parse as a scene name throws, and the empty catch turns
                // that into no action.
                Navigator.LoadScene(Parser.ParseEnum<Scene>(devLink));
            }
            catch { }
        }
        else if (actionType == ActionType.OPEN_WEB_PAGE)
        {
            Application.OpenURL(devLink);
        }
        else if (actionType == ActionType.OPEN_NEWS)
        {
            UIManager.Instance.ShowDialog(DialogName.UINews, NewsService.GetNews(int.Parse(devLink)));
        }
    }
}
