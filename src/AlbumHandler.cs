/*
 * Shows a paged photo album with six slots per page. A page-load coroutine unloads the slots and
 * clears the external texture cache. It then loads each photo file from the album folder under
 * persistent data into its slot, or blanks the slot. Navigation methods keep the first, previous,
 * next and last buttons in step with the page and the user's album page count. They start the load
 * by its name, so a running load can be stopped first, and the loading flag makes them ignore
 * clicks until a load finishes. A photo waiting in the replace queue can be saved to a new page
 * through InsertQueueNewToPage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

	public class AlbumHandler : SingletonMono<AlbumHandler> {
		public const string LOAD_PAGE = "LoadPage";

		public GameObject albumBook;
		public GameObject imageDate;
		public AlbumItemUI[] albumItemsUI;
		public Texture defaultImg;

		private int curPage = 0;

		public UIButton prevButton;
		public UIButton firstButton;
		public UIButton nextButton;
		public UIButton lastButton;

		public GameObject back;

		public UILabel lblPage;

		private AlbumItemUI selectedItem;

		public AlbumItemUI SelectedItem {
			get {
				return selectedItem;
			}
			set {
				selectedItem = value;
			}
		}
		
		private AlbumItem replaceQueue;

		public AlbumItem ReplaceQueue {
			get {
				return replaceQueue;
			}
			set {
				replaceQueue = value;
			}
		}

		private bool loading = false;

		public void Show() {
			ShowWithBackButton(false);
		}

		public void ShowWithBackButton(bool showBack) {
			// Returns early when the book is already open, so a second call starts no second load
			// and leaves the back button as it was.
			if(albumBook.activeSelf)
				return;

			albumBook.SetActive(true);
			imageDate.SetActive(true);
			StartCoroutine(LOAD_PAGE, 0);

			if(showBack) {
				back.SetActive(true);
			}
		}

		public void Hide() {
			albumBook.SetActive(false);
			imageDate.SetActive(false);
		}

		/// <summary>
		/// Sets curPage itself, which is how LastPage and FirstPage change the page without
		/// touching curPage. Page 2, for example, shows the label 3 and album items 12 to 17.
		/// </summary>
		IEnumerator LoadPage(int page) {
			loading = true;

			lblPage.text = (page + 1).ToString();
			curPage = page;

			UIIndicator.Init();
			UIIndicator.Show();
			for(int i = 0; i < 6; i++) {
				albumItemsUI[i].Unload();
			}
			if (ExternalTextureCache.textures.Count > 0) {
				// The wait grows with the cache size, 0.1 s per texture, before unused assets are
				// unloaded; the size is read before the cache is cleared.
				float wait = ExternalTextureCache.textures.Count * 0.1f;
				ExternalTextureCache.Clear ();
				yield return new WaitForSeconds (wait);
				Resources.UnloadUnusedAssets();
			}
			string resPath = GameUtil.ToURL(Application.persistentDataPath, "album");
			List<AlbumItem> ais = TsukumonService.GetAlbumItems();
			for(int i = 0; i < 6; i++) {
				int index = page * 6;
				if(index + i < ais.Count) {
					AlbumItem ai = ais[index + i];
					TextureLoader t = TextureLoader.CreateLoader();
					// Waits for each texture load to finish before starting the next slot, so the
					// slots fill one at a time.
					yield return StartCoroutine (t.Load (
					GameUtil.ToURL(resPath, ai.FileName),
					(Texture res) => {
						albumItemsUI[i].Set(res, ai);
					}));

				} else {
					albumItemsUI[i].Clear();
				}
				
			}

			UIIndicator.Hide();

			loading = false;
		}

		public void BuyPage() {
			// Below 13 pages the shop opens; at 13 or more a conversation dialog is shown instead.
			if(UserInfoService.GetUserInfo().AlbumPage < 13)
				UIManager.Instance.ShowDialog(DialogName.UIShop, null);
			else {
				UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("アルバムは13ページが最大です。", 0.25f));
			}
		}

		public void InsertQueueNewToPage() {
			if(ReplaceQueue != null) {

				TsukumonService.InsertNewAlbumItem(AlbumHandler.Instance.ReplaceQueue);
				AlbumHandler.Instance.Refresh();
				UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("新しいページに写真を保存したよ", 0.25f));
			}
		}

		public void NextPage() {
			if(loading)
				return;

			UserInfo userInfo = UserInfoService.GetUserInfo();
			// Valid pages run from 0 to AlbumPage - 1; with AlbumPage 3, page 2 is the last one
			// and disables the next and last buttons.
			if(curPage < userInfo.AlbumPage - 1) {
				curPage++;
			} else {
				return;
			}

			if(curPage == userInfo.AlbumPage - 1) {
				nextButton.isEnabled = false;
				lastButton.isEnabled = false;
			}
			prevButton.isEnabled = true;
			firstButton.isEnabled = true;

			StopCoroutine(LOAD_PAGE);
			StartCoroutine(LOAD_PAGE, curPage);
		}

		public void PreviousPage() {
			if(loading) {
				return;
			}

			UserInfo userInfo = UserInfoService.GetUserInfo();
			if(curPage > 0) {
				curPage--;
			} else {
				return;
			}

			if(curPage == 0) {
				prevButton.isEnabled = false;
				firstButton.isEnabled = false;
			}
			nextButton.isEnabled = true;
			lastButton.isEnabled = true;

			StopCoroutine(LOAD_PAGE);
			StartCoroutine(LOAD_PAGE, curPage);
		}

		public void LastPage() {
			if(loading) {
				return;
			}

			UserInfo userInfo = UserInfoService.GetUserInfo();
			prevButton.isEnabled = true;
			lastButton.isEnabled = false;
			firstButton.isEnabled = true;
			nextButton.isEnabled = false;

			StopCoroutine(LOAD_PAGE);
			StartCoroutine(LOAD_PAGE, userInfo.AlbumPage - 1);
		}
		public void FirstPage() {
			if(loading) {
				return;
			}

			prevButton.isEnabled = false;
			lastButton.isEnabled = true;
			firstButton.isEnabled = false;
			nextButton.isEnabled = true;

			StopCoroutine(LOAD_PAGE);
			StartCoroutine(LOAD_PAGE, 0);
		}

		public void Refresh() {
			// Reloads the current page without checking the loading flag or stopping a running
			// load, and only ever turns the last button on, never off.
			StartCoroutine(LOAD_PAGE, curPage);
			if(curPage < UserInfoService.GetUserInfo().AlbumPage - 1) {
				lastButton.isEnabled = true;
			}
		}

		public void ReturnRoom() {
			Navigator.LoadScene(Navigator.BeforeScene);
		}
	}
