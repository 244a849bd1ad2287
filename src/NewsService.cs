using System.Collections.Generic;

/// <summary>
/// News (NEWS master rows) and whether the player has read each one (USER_NEWS).
/// </summary>
public static class NewsService
{
    /// <summary>
    /// Every news item, the newest (highest id) first.
    /// </summary>
    public static List<News> GetAllNews()
    {
        List<News> news = CRUDFactory.GetCRUDByModel<News>().GetAll();
        news.Sort((a, b) => b.Id.CompareTo(a.Id));
        return news;
    }

    public static News GetNews(int id)
    {
        return CRUDFactory.GetCRUDByModel<News>().FindById(id);
    }

    public static UserNews GetUserNews(int newsId)
    {
        return CRUDFactory.GetCRUDByType<UserNewsCrud>().FindById(newsId);
    }

    public static void SetUserNews(UserNews userNews)
    {
        CRUDFactory.GetCRUDByType<UserNewsCrud>().Insert(userNews);
    }

    /// <summary>
    /// Marks the news item read.
    /// </summary>
    public static void ViewUserNews(int newsId)
    {
        UserNews userNews = GetUserNews(newsId);
        if (userNews == null)
        {
            userNews = new UserNews(newsId);
        }
        userNews.IsNew = false;
        SetUserNews(userNews);
    }
}
