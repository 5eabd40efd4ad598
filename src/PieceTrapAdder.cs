/*
 * Places trap prefabs at four spawn points on one floor piece and records, per side, whether a
 * trap was placed. The choice is random and depends on the current floor tier and the trap ratio
 * in GameManager preferences. Each trap is loaded from Resources by prefabPath plus a fixed name
 * and parented to its spawn point, which is how the Remove methods find it again.
 */
using UnityEngine;

public class PieceTrapAdder : MonoBehaviour {
	public Transform spawnUp;
	public Transform spawnDown;
	public Transform spawnLeft;
	public Transform spawnRight;
	public string prefabPath;

	/// <summary>
	/// Set when a trap is placed on that side; only OnEnable clears them, and the Remove methods
	/// leave them set. floorCrafter reads tU of the floor below.
	/// </summary>
	public bool tU;
	public bool tD;
	public bool tR;
	public bool tL;

	void OnEnable(){
		tU = false;
		tD = false;
		tR = false;
		tL = false;
	}

	/// <summary>
	/// Tier 1 gives "Pinchos" with a chance of about trapAppearingRatio: with a ratio of 0.3, a
	/// value above 0.7 spawns it. From tier 2 the same 30% is split: above 0.85 gives "Pinchos",
	/// and 0.7 to 0.85 gives "SierraRadial". Tier 0 or below places nothing.
	/// </summary>
	public void TryUpTrap(){
		if (floorDisplacement.current.tier == 1)
			if (UnityEngine.Random.value > 1 - GameManager.preferences.trapAppearingRatio) {
				// Parenting to spawnUp lets RemoveUpTrap find the trap as child 0 and makes it
				// move with the piece.
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnUp.position, spawnUp.rotation) as GameObject;
				newTrap.transform.SetParent (spawnUp);
				tU = true;
			}
		if (floorDisplacement.current.tier >= 2) {
			float ran=UnityEngine.Random.value;
			if(ran > 1 - GameManager.preferences.trapAppearingRatio/2){
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnUp.position, spawnUp.rotation) as GameObject;
				newTrap.transform.SetParent (spawnUp);
				tU = true;
			}else if (ran > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "SierraRadial"), spawnUp.position, spawnUp.rotation) as GameObject;
				newTrap.transform.SetParent (spawnUp);
				tU = true;
			}
		}
	}

	/// <summary>
	/// Same rules as TryUpTrap, placed at spawnDown and setting tD.
	/// </summary>
	public void TryDownTrap(){
		if (floorDisplacement.current.tier == 1)
			if (UnityEngine.Random.value > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnDown.position, spawnDown.rotation) as GameObject;
				newTrap.transform.SetParent (spawnDown);
				tD = true;
			}
		if (floorDisplacement.current.tier >= 2) {
			float ran=UnityEngine.Random.value;
			if(ran > 1 - GameManager.preferences.trapAppearingRatio/2){
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnDown.position, spawnDown.rotation) as GameObject;
				newTrap.transform.SetParent (spawnDown);
				tD = true;
			}else if (ran > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "SierraRadial"), spawnDown.position, spawnDown.rotation) as GameObject;
				newTrap.transform.SetParent (spawnDown);
				tD = true;
			}
		}
	}

	/// <summary>
	/// Same rules as TryUpTrap, placed at spawnLeft and setting tL.
	/// </summary>
	public void TryLeftTrap(){
		if (floorDisplacement.current.tier == 1)
			if (UnityEngine.Random.value > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnLeft.position, spawnLeft.rotation) as GameObject;
				newTrap.transform.SetParent (spawnLeft);
				tL = true;
			}
		if (floorDisplacement.current.tier >= 2) {
			float ran=UnityEngine.Random.value;
			if(ran > 1 - GameManager.preferences.trapAppearingRatio/2){
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnLeft.position, spawnLeft.rotation) as GameObject;
				newTrap.transform.SetParent (spawnLeft);
				tL = true;
			}else if (ran > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "SierraRadial"), spawnLeft.position, spawnLeft.rotation) as GameObject;
				newTrap.transform.SetParent (spawnLeft);
				tL = true;
			}
		}
	}

	/// <summary>
	/// Same rules as TryUpTrap, placed at spawnRight and setting tR.
	/// </summary>
	public void TryRightTrap(){
		if (floorDisplacement.current.tier == 1)
			if (UnityEngine.Random.value > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnRight.position, spawnRight.rotation) as GameObject;
				newTrap.transform.SetParent (spawnRight);
				tR = true;
			}
		if (floorDisplacement.current.tier >= 2) {
			float ran=UnityEngine.Random.value;
			if(ran > 1 - GameManager.preferences.trapAppearingRatio/2){
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "Pinchos"), spawnRight.position, spawnRight.rotation) as GameObject;
				newTrap.transform.SetParent (spawnRight);
				tR = true;
			}else if (ran > 1 - GameManager.preferences.trapAppearingRatio) {
				GameObject newTrap = Instantiate (Resources.Load<GameObject> (prefabPath + "SierraRadial"), spawnRight.position, spawnRight.rotation) as GameObject;
				newTrap.transform.SetParent (spawnRight);
				tR = true;
			}
		}
	}

	/// <summary>
	/// Destroys only the first child of the spawn point, so a second trap stacked there stays;
	/// Destroy is deferred, so childCount still counts the trap until later in the frame.
	/// </summary>
	public void RemoveUpTrap(){
		if(spawnUp.childCount>0){
			Destroy(spawnUp.GetChild(0).gameObject);
		}
	}

	public void RemoveDownTrap(){
		if(spawnDown.childCount>0){
			Destroy(spawnDown.GetChild(0).gameObject);
		}
	}

	public void RemoveRightTrap(){
		if(spawnRight.childCount>0){
			Destroy(spawnRight.GetChild(0).gameObject);
		}
	}

	public void RemoveLeftTrap(){
		if(spawnLeft.childCount>0){
			Destroy(spawnLeft.GetChild(0).gameObject);
		}
	}
}
