// Stand-in for Prime31's Etcetera plug-in (EtceteraAndroidManager): the photo and album chooser events.
using System;

public class EtceteraAndroidManager
{
    public static event Action<string> albumChooserSucceededEvent;
    public static event Action albumChooserCancelledEvent;
    public static event Action<string> photoChooserSucceededEvent;
    public static event Action photoChooserCancelledEvent;

    internal static void RaiseAlbumChooserCancelled()
    {
        albumChooserCancelledEvent?.Invoke();
    }

    internal static void RaisePhotoChooserCancelled()
    {
        photoChooserCancelledEvent?.Invoke();
    }
}
