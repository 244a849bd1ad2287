/*
 * Declares native functions resolved through DllImport "__Internal", meaning code linked into the
 * app binary itself, for sharing a message with an image URL to Twitter or LINE, composing an
 * email, and opening a store review page. Public static methods with matching parameters are what
 * the rest of the program calls.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SocialShare
{

    
    [DllImport("__Internal", EntryPoint = "ShareOnTwitter")]
    private static extern void ShareOnTwitter(string message, string imageUrl,string gameobject);


    [DllImport("__Internal", EntryPoint = "ShareOnLine")]
    private static extern void ShareOnLine(string message, string imageUrl, string gameobject);
    
    [DllImport("__Internal", EntryPoint = "ShareEmail")]
    private static extern void ShareEmail(string message,string subject,string mailTo);


    [DllImport("__Internal", EntryPoint = "ReviewAppOnStore")]
    private static extern void ReviewAppOnStore(string url);
    

    //-- on share Twitter
    public static void ShareTwitter(string msg, string imgUrl, string gameobject)
    {
    }

    //-- on share Line
    public static void ShareLine(string msg, string imgUrl, string gameobject)
    {
    }



    //-- review on app store
    public static void ReviewOnStore(string url)
    {
    }

    //--share on email
    public static void ShareOnEmail(string msg, string subject, string mailTo)
    {
    }
}
