using UnityEngine;

/// <summary>
/// A drive or drift challenge: the amount to reach and the prize it unlocks.
/// </summary>
public class QuestScriptableObject : ScriptableObject
{
    public int id;
    public string front_desc, end_desc;
    public float requiredAmount;
    public bool isDriftTotal;
    public PrizeScriptableObject prizeObj;
}
