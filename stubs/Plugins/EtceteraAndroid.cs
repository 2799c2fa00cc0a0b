// Stand-in of the gallery and toast plug-in (EtceteraAndroid): it prints what it was asked.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void saveImageToGallery(string path, string title) => Debug.Log("Gallery: save " + path + " as " + title);
    public static void showToast(string text, bool useShortDuration) => Debug.Log("Toast: " + text);
}
