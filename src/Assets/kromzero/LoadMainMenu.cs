using UnityEngine;

/// <summary>
/// Static, so the count survives scene loads; each death panel adds one.
/// </summary>
public class LoadMainMenu : MonoBehaviour
{
    //Games played, for choosing between an interstitial and a video ad
    public static int GPCount;
}
