using UnityEngine;

/// <summary>
/// One per game scene: the character played, the PlayerPrefs key of this scene's record, the points
/// of the run and the trap ratio.
/// </summary>
public class GameManager : MonoBehaviour {

    public enum CurrentCharacter { Neon, FlapBird, MeatCube, HexagonArrow, Flappy }

    public static GameManager preferences;

    public CurrentCharacter currentCharacter;
    public string prefName;
    public int currentPoints;
    public float trapAppearingRatio;

    void Awake () {
        preferences = this;
    }

	// Update is called once per frame
	void Update () {
        // The record is saved as soon as the points pass it, so the death screen finds a score
        // equal to the record.
        if (currentPoints > PlayerPrefs.GetInt(prefName)) { PlayerPrefs.SetInt(prefName, currentPoints); }
	}
}
