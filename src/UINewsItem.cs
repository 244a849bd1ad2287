/*
 * One row in the news list. Show records a first-seen entry in NewsService and sets the new badge,
 * and View opens the item in the parent UINewsHandler and marks it viewed.
 */
using UnityEngine;

public class UINewsItem : MonoBehaviour
{
    public UILabel lblTitle;
    public GameObject newMark;
    public News news;

    public void Show(News data)
    {
        news = data;
        UserNews userNews = NewsService.GetUserNews(news.Id);
        // An item never seen before gets a UserNews record and the badge; known items use IsNew.
        if (userNews == null)
        {
            NewsService.SetUserNews(new UserNews(news.Id));
            newMark.SetActive(true);
        }
        else
        {
            newMark.SetActive(userNews.IsNew);
        }
        lblTitle.text = news.Title;
    }

    public void View()
    {
        GetComponentInParent<UINewsHandler>().NewsContent(this.news);
        NewsService.ViewUserNews(news.Id);
    }
}
