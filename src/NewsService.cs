// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class NewsService
{
    public static List<News> GetAllNews()
    {
        throw new NotImplementedException();
    }

    public static News GetNews(int id)
    {
        throw new NotImplementedException();
    }

    public static UserNews GetUserNews(int newsId)
    {
        throw new NotImplementedException();
    }

    public static void SetUserNews(UserNews userNews)
    {
        throw new NotImplementedException();
    }

    public static void ViewUserNews(int newsId)
    {
        throw new NotImplementedException();
    }
}
