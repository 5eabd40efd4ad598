using UnityEngine;

/// <summary>
/// One per character or store item. The GameObject's name is the item's display name and the
/// PlayerPrefs key of its purchase.
/// </summary>
public class CharacterMenu_Selection : MonoBehaviour {

    public bool unlocked;
    public Sprite icon;
    public Sprite mapImage;
    public string msg;
    public float moneyPrice;
    /// <summary>
    /// The item's build index; 0 for an item with no map.
    /// </summary>
    public int _sceneToLoad;
    /// <summary>
    /// None for an item that only a purchase unlocks.
    /// </summary>
    public UnlockRequirements conditionToUnlock;

    /// <summary>
    /// True when the item may be used: unlocked, bought, or its condition met.
    /// </summary>
    public bool CheckLockStatus()
    {
        return unlocked || PlayerPrefs.GetInt(name) == 1 || (conditionToUnlock != null && PlayerPrefs.GetInt(conditionToUnlock.recordKey) >= conditionToUnlock.points);
    }
}

/// <summary>
/// A record to reach: the record key (a scene's prefName) and the points needed.
/// </summary>
[System.Serializable]
public class UnlockRequirements {
    public string recordKey;
    public int points;
}
