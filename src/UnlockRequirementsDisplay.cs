using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the shared info panel: shows the unlock requirement of the card whose info is open.
/// </summary>
public class UnlockRequirementsDisplay : MonoBehaviour {

    public Text requirementText;

    /// <summary>
    /// Shows the points needed and the record reached so far; an item with no requirement shows
    /// nothing.
    /// </summary>
    public UnlockRequirements MyData
    {
        set
        {
            requirementText.text = value == null ? "" : "Record needed: " + value.points + "\nYour record: " + PlayerPrefs.GetInt(value.recordKey);
        }
    }
}
