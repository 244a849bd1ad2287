/*
 * One shop entry for a coin package, the album-page package or the daily festival reward. Set
 * fills the labels from a PointPackage. Show switches the festival button between reward,
 * available and locked states. Buy either starts an in-app purchase, plays a reward video, or
 * hands out a pending reward. Show runs on start, on resume from pause and after a reward is
 * taken.
 */
using UnityEngine;
using System;

public class UICoinPackage : MonoBehaviour
{
	private const string DISABLE_SPRITE = "disable_button";
	private const string NORMAL_SPRITE = "GreenButton";
	private const string RECEIVE_SPRITE = "receive_button";

	public UILabel lblPrice;
	public UILabel lblSoul;
	public UILabel lblPoint;

	public UILabel lblButton;
	public UISprite buttonRenderer;

	public string packageId;
	public bool isFestival;
	public bool isAlbum;

	private PointPackage package;

	void OnApplicationPause (bool pause)
	{
		if (!pause) {
			Show ();
		}
	}

	void Start ()
	{
		if (isFestival) {
			Show ();
		}
	}

	void OnEnable ()
	{
		if (isAlbum) {
			PointPackage p = null;
            
			p = UserInfoService.GetBuyAlbumPagePackage (PointPackageType.ANDROID);
			if (p != null) {
				Set (p);
			}
		}
	}

	public void Set (PointPackage p)
	{
		this.package = p;
		packageId = p.PackageId;
		// The escaped backslash puts a literal backslash before the price.
		lblPrice.text = String.Format ("\\{0}", p.Price);
		// Album packages keep their soul and point labels as set in the scene; only the price is
		// written.
		if (!p.PackageId.Contains ("album")) {
			lblSoul.text = String.Format ("×{0}個分", p.PointNumber / UserInfoUI.PT_PER_POINT);
			lblPoint.text = p.PointNumber.ToString ();
		}
	}

	public void Show ()
	{
		if (isFestival) {
			UIButton btn = lblButton.GetComponentInParent<UIButton> ();
			if (UIShopHandler.readyReceiveReward || SingletonMono<GameConfig>.Instance.readyReceiveReward) {
				lblButton.text = "アイテムを\n受け取る";
				buttonRenderer.spriteName = RECEIVE_SPRITE;
				btn.isEnabled = true;
			} else {
				lblButton.text = "ビデオ広告を見る\n（約15秒）";
				DateTime lastTimeBuy = UserInfoService.GetLastTimeBuyFestival ();
				DateTime currentTime = DateTime.Now;

				// Compares calendar dates, not elapsed time: a purchase late yesterday re-enables
				// the button just after midnight.
				if (lastTimeBuy.Day != currentTime.Day
				   || lastTimeBuy.Month != currentTime.Month
				   || lastTimeBuy.Year != currentTime.Year) {
					btn.isEnabled = true;
					buttonRenderer.spriteName = NORMAL_SPRITE;
				} else {
					btn.isEnabled = false;
					buttonRenderer.spriteName = DISABLE_SPRITE;
				}
			}
		}
	}

	public void Buy ()
	{
		// Thirteen pages is the album limit; past it the purchase is refused with a message.
		if (isAlbum && UserInfoService.GetUserInfo ().AlbumPage >= 13) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("アルバムは13ページが最大です。", 0.25f));
			return;
		}
	
		// A festival button showing the disabled sprite does nothing, so the sprite doubles as the
		// daily lock.
		if (isFestival && buttonRenderer.spriteName != DISABLE_SPRITE) {
			if (UIShopHandler.readyReceiveReward || SingletonMono<GameConfig>.Instance.readyReceiveReward) {
				// Both reward flags are cleared and persisted, and the purchase time stamped,
				// before the item is granted and Show relocks the button for today.
				UIShopHandler.readyReceiveReward = false;
				SingletonMono<GameConfig>.Instance.readyReceiveReward = false;
				SingletonMono<GameConfig>.Instance.Save ("ready_receive_reward", "off");
				UserInfoService.SetLastBuyFestival (System.DateTime.Now);
				UserInfoService.ReceiveFestivalItem ();
				Show ();
			} else {
				SingletonMono<AdColonyManager>.Instance.PlayV4VCAd (false, false);
			}
		} else if (!isFestival) {
			// Set before the purchase starts, and even when purchases are unavailable.
			UIShopHandler.buyingPackage = packageId;
			UIShopHandler.buyingPackageId = UserInfoService.GetCoinpackagesById (packageId).Id;
			if (InappPurchaseManager.CanMakePurchase ()) {
				UIManager.Instance.ShowCover (true);
				UIIndicator.Show ();
				InappPurchaseManager.InAppPurchase (packageId);
			}
		}
	}
}
