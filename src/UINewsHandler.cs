/*
 * A news dialog that shows either a list of news items or one item's page in a native web view,
 * chosen by the show parameter. The list is built once from NewsService and reused on later shows,
 * and each UINewsItem calls back into NewsContent. Close hides the web view, then returns to the
 * settings dialog after 0.35 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINewsHandler : GUIBaseDialogHandler {
	public GameObject newsItemPref;
	public GameObject newsList;
	public GameObject newsContent;
	public GameObject newsError;
	public GameObject newsGrid;
	public UILabel lblTitle;
	private bool readyHide = false;
    public bool isInited = false;

	public override void OnBeginShow(object parameter) {
        if (parameter != null)
        {
            NewsContent((News)parameter);
        }
        else
        {
            NewsList();
        }
	}	

    public void NewsList()
    {
        lblTitle.text = "お知らせ";
        newsContent.SetActive(false);
        newsError.SetActive(false);
        newsList.SetActive(true);
        // The native web view draws over the UI, so each view except the content view hides it.
        WebviewBinding.hideWebView();
        // Items are created only on the first call; later calls show the same rows.
        if (!isInited)
        {
            List<News> news = NewsService.GetAllNews();
            for (int i = 0; i < news.Count; i++)
            {
                UINewsItem item = NGUITools.AddChild(newsGrid, newsItemPref).GetComponent<UINewsItem>();
                item.Show(news[i]);
            }
            isInited = true;
        }
    }

    public void NewsContent(News news)
    {
        string url = "https://api.game.example/web/news?";
        // The page URL carries the news Id and the current API session as query values.
        string newsUrl = string.Format("{0}id={1}&ss={2}", url, news.Id, APIHelper.currentSession);
        lblTitle.text = news.Title;
        WebviewBinding.InitWebView(false);
		WebviewBinding.showWebView(newsUrl);
		newsContent.SetActive(true);
		newsError.SetActive(false);
		newsList.SetActive(false);
    }

    public void NewsError()
    {
        lblTitle.text = string.Empty;
        newsContent.SetActive(false);
        newsError.SetActive(true);
		newsList.SetActive(false);
		WebviewBinding.hideWebView();
    }

	public void Close() {
		// Ignores repeat taps during the 0.35 second delay before Hide.
		if(readyHide) {
			return;
		}
		
		WebviewBinding.hideWebView();
		DelayHide();
	}
	
	private void Hide() {
		// Opens the settings dialog before hiding this one.
		UIManager.Instance.ShowDialog(DialogName.UISetting);
		UIManager.Instance.HideDialog(DialogName.UINews);
	}
	
	private void DelayHide() {
		readyHide = true;
		Invoke("Hide", 0.35f);
	}
}
