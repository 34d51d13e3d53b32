/*
 * Keeps one lazily created instance and passes volume changes and a display query to the current
 * Android activity through Unity's Java bridge. Each bridged call looks the activity up again and
 * stores it in the shared fields.
 */
using UnityEngine;

public class AndroidCorrespond
{

    private static AndroidCorrespond androidCorrespond;

    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    public static AndroidCorrespond Instance()
    {
        // Created on the first call and reused afterwards.
        androidCorrespond = androidCorrespond ?? new AndroidCorrespond();
        return androidCorrespond;
    }

    public void PlayMusic(string name)
    {

    }

    public void CloseMusic()
    {

    }

    public void ControlVolume(float value)
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ControlVolume", value);
    }

    public float GetGetMonitorpropertyInfo()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls a Java method named getDisplayMetrics on the activity and reads its return value
        // as a float.
        return jo.Call<float>("getDisplayMetrics");
    }
}
