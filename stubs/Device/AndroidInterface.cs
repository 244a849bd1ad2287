// Stand-in for the game's Android plug-in (the JNI bridge): configuration, device info, push
// registration, content downloads, mail, shares and web views. Downloads go through HttpClient to
// GAME_SERVER; the phone's answers reach game objects by name with SendMessage on the next frame,
// as the plug-in's UnitySendMessage does. Mail, shares and web views are logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using UnityEngine;

public class AndroidInterface
{
    /// <summary>The content host the game strips from resource URLs; its paths are served there.</summary>
    private const string ContentHost = "http://game-content.example";
    /// <summary>The object whose ContentSyncManagerV2 hears of asynchronous downloads.</summary>
    private const string DownloadReceiver = "ContentSyncManagerv2";
    /// <summary>The name ServerPushManager gives its object.</summary>
    private const string PushReceiver = "ServerPushManager";

    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    private static AndroidInterface instance;

    public static AndroidInterface Instance
    {
        get
        {
            if (instance == null) instance = new AndroidInterface();
            return instance;
        }
    }

    public void SetConfig() { Debug.Log("[AndroidInterface] SetConfig"); }

    public void SetStrAes() { Debug.Log("[AndroidInterface] SetStrAes"); }

    /// <summary>Billing gets the session and points; push registration answers with this install's token.</summary>
    public void setUpPushNotificationAndInappBilling(string session, int currentPoint)
    {
        InappPurchaseManager.SetUp(session, currentPoint);
        string token = "push-" + InstallId();
        Answer(PushReceiver, "DidRegisterForRemoteNotificationsWithDeviceToken", token);
    }

    public void InitialDownload(string targetIds) { Debug.Log("[AndroidInterface] InitialDownload " + targetIds); }

    public string GetDeviceInfo(string key)
    {
        switch (key)
        {
            case "user_agent": return DeviceBinding.getUserAgent();
            case "android_id": return InstallId().Substring(0, 16);
            case "imei": return "000000000000000";
            case "serial_no": return "unknown";
        }
        Debug.Log("[AndroidInterface] GetDeviceInfo: no value for " + key);
        return string.Empty;
    }

    /// <summary>Answers OnCallbackDownloadSuccess("id") or OnCallbackDownloadError("id_reason").</summary>
    public void AsynchronousDownload(string id, string filename, string url, string checksum, string destinationPath)
    {
        string error = Download(url, checksum, destinationPath);
        if (error == null) Answer(DownloadReceiver, "OnCallbackDownloadSuccess", id);
        else Answer(DownloadReceiver, "OnCallbackDownloadError", id + "_" + error);
    }

    public bool SynchronousDownload(string id, string filename, string url, string checksum, string destinationPath)
    {
        return Download(url, checksum, destinationPath) == null;
    }

    public void SendMail(string toAddress, string subject, string body)
    {
        Debug.Log("[AndroidInterface] SendMail to " + toAddress + " subject " + subject + " body " + body);
    }

    public void ShareLine(string message, string imagePath, string callbackObject, string successMethod, string failMethod)
    {
        Debug.Log("[AndroidInterface] ShareLine message " + message + " image " + imagePath);
        Answer(callbackObject, successMethod, "LINE");
    }

    public void ShareTW(string message, string imagePath, string callbackObject, string successMethod, string failMethod)
    {
        Debug.Log("[AndroidInterface] ShareTW message " + message + " image " + imagePath);
        Answer(callbackObject, successMethod, "Twitter");
    }

    public void OpenFullWebview(string url) { Debug.Log("[AndroidInterface] OpenFullWebview " + url); }

    public void OpenDialogWebview(string url) { Debug.Log("[AndroidInterface] OpenDialogWebview " + url); }

    public void CloseFullWebview() { Debug.Log("[AndroidInterface] CloseFullWebview"); }

    public void CloseDialogWebview() { Debug.Log("[AndroidInterface] CloseDialogWebview"); }

    /// <summary>Null on success, else why it failed. The checksum is the MD5 of the file, in hex.</summary>
    private static string Download(string url, string checksum, string destinationPath)
    {
        string error = Fetch(url, checksum, destinationPath);
        if (error != null) Debug.LogWarning("[AndroidInterface] download of " + url + " failed: " + error);
        return error;
    }

    private static string Fetch(string url, string checksum, string destinationPath)
    {
        string target = WWW.Redirect(url.StartsWith("/") ? ContentHost + url : url);
        if (target == null) return "no server";
        try
        {
            byte[] data;
            using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, target)))
            {
                if (!response.IsSuccessStatusCode) return "HTTP " + (int)response.StatusCode;
                data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            if (!string.Equals(Convert.ToHexString(MD5.HashData(data)), checksum, StringComparison.OrdinalIgnoreCase)) return "checksum mismatch";
            Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
            File.WriteAllBytes(destinationPath, data);
            Debug.Log("[AndroidInterface] downloaded " + url + " to " + destinationPath);
            return null;
        }
        catch (Exception e)
        {
            return e.GetBaseException().Message;
        }
    }

    /// <summary>This install's id, made once and kept in persistentDataPath.</summary>
    private static string InstallId()
    {
        string path = Path.Combine(Application.persistentDataPath, "device_id");
        if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
        return File.ReadAllText(path).Trim();
    }

    private static void Answer(string objectName, string method, string message)
    {
        DeviceMessages.Post(objectName, method, message);
    }
}

/// <summary>Delivers the phone's messages to game objects by name, one frame after they were sent.</summary>
internal class DeviceMessages : MonoBehaviour
{
    private static DeviceMessages runner;
    private readonly List<KeyValuePair<int, string[]>> queue = new List<KeyValuePair<int, string[]>>();

    internal static void Post(string objectName, string method, string message)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("AndroidInterface");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<DeviceMessages>();
        }
        runner.queue.Add(new KeyValuePair<int, string[]>(Time.frameCount, new[] { objectName, method, message }));
    }

    void Update()
    {
        foreach (KeyValuePair<int, string[]> m in queue.ToArray())
        {
            if (m.Key >= Time.frameCount) continue;
            queue.Remove(m);
            GameObject target = GameObject.Find(m.Value[0]);
            if (target == null) Debug.LogWarning("[AndroidInterface] no object " + m.Value[0] + " for " + m.Value[1]);
            else target.SendMessage(m.Value[1], m.Value[2]);
        }
    }
}
