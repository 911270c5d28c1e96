using UnityEngine;

/// <summary>
/// A garage part won by a quest; prefName is the prefs key set to 1 when it is won.
/// </summary>
public class PrizeScriptableObject : ScriptableObject
{
    public Sprite prizeImg;
    public string prefName;
}
