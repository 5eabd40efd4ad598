/*
 * Records each character entry's lock status once at start. Callers can then ask whether any of
 * those statuses has changed since.
 */
using UnityEngine;

public class CheckUnlocks : MonoBehaviour {

    public static CheckUnlocks checker;

    public CharacterMenu_Selection[] chars;      
    bool[] iniCharUnlocked;

	// Use this for initialization
	void Start () {
        checker = this;
        // The snapshot is matched to chars by index, so that array must not be reordered or
        // resized after Start.
        iniCharUnlocked = new bool[chars.Length];
        for(int i = 0; i < iniCharUnlocked.Length; i++) { iniCharUnlocked[i] = chars[i].CheckLockStatus(); }
	}

    public bool UnlockTriggered()
    {
        for(int i = 0; i < iniCharUnlocked.Length; i++) { if (iniCharUnlocked[i] != chars[i].CheckLockStatus()) { return true; } }
        return false;
    }
}
