using UnityEngine;

public class bugFixer : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Keeps one child. It destroys the first child unless that child's name contains "empty",
		// in which case it destroys the second.
		if(transform.childCount > 1)
        {
            Destroy(transform.GetChild(transform.GetChild(0).name.Contains("empty") ? 1 : 0).gameObject);
        }
	}
}
