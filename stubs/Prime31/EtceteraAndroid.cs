// Stand-in for Prime31's Etcetera plug-in (EtceteraAndroid): no camera or album here, so the prompts are cancelled;
// local notifications are only kept in a list until cancelled.
using System.Collections.Generic;
using UnityEngine;

public class EtceteraAndroid
{
    sealed class Notification
    {
        internal int Id;
        internal long SecondsFromNow;
        internal string Title;
        internal string Subtitle;
        internal string TickerText;
        internal string ExtraData;
    }

    static readonly List<Notification> s_Notifications = new List<Notification>();
    static int s_NextId;

    public static void promptForPictureFromAlbum(string name)
    {
        EtceteraAndroidManager.RaiseAlbumChooserCancelled();
    }

    public static void promptToTakePhoto(string name)
    {
        EtceteraAndroidManager.RaisePhotoChooserCancelled();
    }

    public static void scaleImageAtPath(string path, float scale)
    {
    }

    // No image is decoded: a blank texture.
    public static Texture2D textureFromFileAtPath(string path)
    {
        return new Texture2D(1, 1);
    }

    public static void openReviewPageInPlayStore(bool openWhenDone)
    {
    }

    // Returns the notification's id, which cancelNotification takes.
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
    {
        int id = requestCode >= 0 ? requestCode : ++s_NextId;
        s_Notifications.RemoveAll(n => n.Id == id);
        s_Notifications.Add(new Notification { Id = id, SecondsFromNow = secondsFromNow, Title = title, Subtitle = subtitle, TickerText = tickerText, ExtraData = extraData });
        return id;
    }

    public static void cancelNotification(int notificationId)
    {
        s_Notifications.RemoveAll(n => n.Id == notificationId);
    }

    public static void cancelAllNotifications()
    {
        s_Notifications.Clear();
    }
}
