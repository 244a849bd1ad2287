/*
 * Shop dialog for coin or album packages. On show it hides the festival entry when isApply is set
 * or the ad SDK is off, and hides the banner ad outside the Exchange scene. It also builds one
 * UICoinPackage per non-album coin package. Closing waits 0.35 seconds, then restores the banner
 * and hides the dialog. The static fields carry reward and purchase state shared with
 * UICoinPackage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIShopHandler : GUIBaseDialogHandler
{
    private bool readyHide = false;

    private static UIShopHandler instance = null;

    public static UIShopHandler Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public GameObject packagePrefab;
    public GameObject coin;
    public GameObject album;
    public GameObject packageRoot;
    public UICoinPackage festivalPackage;

    /// <summary>
    /// Read and cleared by UICoinPackage alongside the config's own readyReceiveReward flag.
    /// </summary>
    public static bool readyReceiveReward = false;
    public static string buyingPackage;
    public static int buyingPackageId;

    public override void OnBeginShow(object parameter)
    {
        if (SingletonMono<GameConfig>.Instance.isApply || !SDKsOnOffManager.instance.isAdcolonyActive)
            festivalPackage.gameObject.SetActive(false);

        if (Navigator.CurrentScene != Scene.Exchange)
            AdfurikunUtility.instance.HideBanner();

        instance = this;

        // The Collection scene shows only the album section; no packages are built there.
        if (Navigator.CurrentScene == Scene.Collection)
        {
            coin.SetActive(false);
            album.SetActive(true);
        }
        else
        {
            coin.SetActive(true);
            album.SetActive(false);

            List<PointPackage> packages = null;

            packages = UserInfoService.GetCoinpackages(PointPackageType.ANDROID);
            foreach (PointPackage p in packages)
            {
                if (!p.PackageId.Contains("album"))
                {
                    // Set runs before the copy is parented under packageRoot with the package
                    // name.
                    GameObject package = Instantiate(packagePrefab) as GameObject;
                    UICoinPackage ui = package.GetComponent<UICoinPackage>();
                    ui.Set(p);

                    NGUITools.AddChild(packageRoot, package, p.PackageName);
                }
            }
        }
    }

    public void Close()
    {
        // Once a delayed hide is pending, further close or terms taps are ignored.
        if (readyHide)
        {
            return;
        }
        DelayHide();
    }

    public void TermOfUse()
    {
        if (readyHide)
        {
            return;
        }

        DelayHide();
        UIManager.Instance.ShowDialog(DialogName.UITermOfUse);
    }

    private void Hide()
    {
        if (Navigator.CurrentScene != Scene.Exchange)
            AdfurikunUtility.instance.ShowCustomSizeAdBanner();

        UIManager.Instance.HideDialog(DialogName.UIShop);
    }

    private void DelayHide()
    {
        readyHide = true;
        // Invoke finds Hide by name, so renaming it would stop the dialog from closing.
        Invoke("Hide", 0.35f);
    }

    public void SendMail()
    {
        string userId = UserDataManager.instance.GetUserID();

        //To
        string toAddress = "support@mail.example";
        //Subject
        string subject = "【つくもん】お問い合わせ";
        //DeviceName
        string deviceName = GameUtil.GetDeviceName();


        //Body
        string body = "■発生日時\n\n■お問い合わせ内容\n\n" +
            string.Format("■ユーザーID:{0}", userId) + "\n\n";
        // The body carries the user ID and device name for support.
        body += string.Format("{0}から送信", deviceName);

        //Open Android default mail
        AndroidInterface.Instance.SendMail(toAddress, subject, body);
    }
}
