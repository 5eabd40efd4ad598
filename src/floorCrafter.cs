/*
 * Derives a ring floor's layout from the floor below. OnEnable fills six sections of three pieces
 * each, valued 0, 1 or 2, in two passes that read previousFloor's pieces, walls and traps and
 * write through each floorSection's indexer and its asigned and iterated arrays. The second pass
 * also drives each piece's PieceTrapAdder. OnDisable moves the floor above previousFloor and flags
 * it for rebuilding, and Update scores one point when the player reaches its height.
 */
using UnityEngine;
using System.Collections.Generic;

public class floorCrafter : MonoBehaviour {
	private Transform playerTransform;
	public bool craftMe;
	public bool haveCountedPoint;
	public floorSection[] mFloorSections;
	public floorCrafter previousFloor;

	void Awake(){
		playerTransform = GameObject.FindGameObjectWithTag ("Player").transform;
		haveCountedPoint = false;
		// Without Inspector sections, the first child is cloned at 60, 120, 180, 240 and 300
		// degrees about Y, so six sections close the ring.
		if (mFloorSections.Length<1) {
			mFloorSections=new floorSection[6];
			GameObject mainPiece=transform.GetChild(0).gameObject;
			mFloorSections[0]=mainPiece.GetComponent<floorSection>();

			for(int i=1;i<mFloorSections.Length;i++){
				GameObject tempPiece=Instantiate(mainPiece,transform.position,transform.rotation*Quaternion.Euler(0,60*i,0)) as GameObject;
				tempPiece.transform.SetParent(transform);

				mFloorSections[i]=tempPiece.GetComponent<floorSection>();
			}
		}
	}

	void Update(){
		if(!haveCountedPoint){
			if(playerTransform.position.y>=transform.position.y){
				GameManager.preferences.currentPoints++;
				haveCountedPoint=true;
			}
		}
	}

	void OnEnable(){
		haveCountedPoint = false;
		if (craftMe) {
			// Every path of the first pass ends with the piece assigned, so the second pass runs
			// only the adjustments in the else branch and the trap step.
			int iterations=2;
			Reset ();
			for (int i = 0; i < iterations; i++) {
				for (int j = 0; j < mFloorSections.Length; j++) {

					for (int k = 0; k < 3; k++) {

						// A 2 below always continues upward: 1 in a walled section, else 1 or 2,
						// since integer Random.Range excludes 3.
						if (previousFloor.mFloorSections [j] [k] == 2 && !mFloorSections [j].asigned [k]) {
							mFloorSections [j].asigned [k] = true;
							mFloorSections [j] [k] = mFloorSections [j].hasAWall ? 1 : Random.Range (1, 3);
							mFloorSections [j].iterated [k] = 1;
						} else if (!mFloorSections [j].asigned [k] && previousFloor.mFloorSections [j].hasAWall) {

							// dir maps pieces 0, 1, 2 to -1, 0, 1. For the middle piece it comes
							// from the first 2 at an end of the section below, so pieces {1,0,2}
							// give dir -1; a dir of 0 selects the left neighbour.
							int dir = k - 1;
							if (dir == 0) {
								for (int t = 0; t < previousFloor.mFloorSections [j].FloorPieces.Length && dir==0; t++) {
									if (previousFloor.mFloorSections [j].FloorPieces [t] == 2) {
										dir = (t - 1) * (-1);
									}
								}
							}

							int value = OpenedSpaceRequired (j, k, dir);

							// A result v names position v+1 of the scan in DisponiblePositions: 0
							// and 1 are this section's pieces 1 and 1+dir, and 2 and 3 are the
							// neighbour's pieces 1-dir and 1. These set a piece to 0 and may leave
							// k for the fallback below; a result of 4 changes nothing.
							switch (value) {
							case -2:
								mFloorSections [j].asigned [k] = true;
								mFloorSections [j] [k] = mFloorSections [j].hasAWall ? 1 : Random.Range (1, 3);
								mFloorSections [j].iterated [k] = 1;
								break;
							case -1:
								mFloorSections [j].asigned [k] = true;
								// -1 means an assigned piece cuts the run: the piece is 0 beside a
								// Closed neighbour, otherwise a random value that is never 0 above
								// a 0.
								if (mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].Closed) {
									mFloorSections [j] [k] = 0;
								} else {
									mFloorSections [j] [k] = mFloorSections [j].hasAWall ? Random.Range (previousFloor.mFloorSections [j] [k] == 0 ? 1 : 0, 2) : Random.Range (previousFloor.mFloorSections [j] [k] == 0 ? 1 : 0, 3);
								}
								mFloorSections [j].iterated [k] = 2;
								break;
							case 0:
								if (!mFloorSections [j].OpenedPositionBesides (1)) {
									mFloorSections [j].asigned [1] = true;
									mFloorSections [j] [1] = 0;
									mFloorSections [j].iterated [1] = 3;
								}
								break;
							case 1:
								if (!mFloorSections [j].OpenedPositionBesides (1 + dir)) {
									mFloorSections [j].asigned [1 + dir] = true;
									mFloorSections [j] [1 + dir] = 0;
									mFloorSections [j].iterated [1 + dir] = 3;
								}
								break;
							case 2:
								if (!mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].OpenedPositionBesides (1 - dir)) {
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].asigned [1 - dir] = true;
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)] [1 - dir] = 0;
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].iterated [1 - dir] = 4;
								}
								break;
							case 3:
								if (!mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].OpenedPositionBesides (1)) {
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].asigned [1] = true;
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)] [1] = 0;
									mFloorSections [dir == 1 ? ToRight (j) : ToLeft (j)].iterated [1] = 4;
								}
								break;
							default:
								break;
							}
						}

						if (!mFloorSections [j].asigned [k]) {
							bool wall = !((previousFloor.mFloorSections[ToRight(j)].Blocked (-1) != 1) && ((previousFloor.mFloorSections [ToRight (j)].WallPosition () != 1 || mFloorSections[ToRight(j)][0]==0 || !mFloorSections[ToRight(j)].asigned[0]) && !(previousFloor.mFloorSections[ToRight(j)].WallPosition()==2 && mFloorSections[ToRight(j)][0]!=0 && mFloorSections[ToRight(j)].asigned[0] && mFloorSections[ToRight(j)][1]!=0 && mFloorSections[ToRight(j)].asigned[1])));
							bool wall2 = !((previousFloor.mFloorSections[ToLeft(j)].Blocked (1) != 1) && ((previousFloor.mFloorSections [ToLeft (j)].WallPosition () != 1 || mFloorSections[ToLeft(j)][2]==0 || !mFloorSections[ToLeft(j)].asigned[2]) && !(previousFloor.mFloorSections[ToLeft(j)].WallPosition()==0 && mFloorSections[ToLeft(j)][2]!=0 && mFloorSections[ToLeft(j)].asigned[2] && mFloorSections[ToLeft(j)][1]!=0 && mFloorSections[ToLeft(j)].asigned[1])));

							// A 0 below forbids 0 here, both in the zero case and through the
							// lower bound of the random pick.
							bool noRoom = previousFloor.mFloorSections [j].FloorPieces [k] == 0;

							bool closedLeft = mFloorSections [ToLeft (j)].Closed;
							bool closedRight = mFloorSections [ToRight (j)].Closed;

							mFloorSections [j].asigned [k] = true;
							if ((wall && wall2 && !noRoom && !mFloorSections [j].OpenedPositionBesides (k)) || (closedLeft && wall && !noRoom && !mFloorSections [j].OpenedPositionBesides (k)) || (closedRight && wall2 && !noRoom && !mFloorSections [j].OpenedPositionBesides (k))) {
								mFloorSections [j] [k] = 0;
							} else {
								mFloorSections [j] [k] = mFloorSections [j].hasAWall ? Random.Range (mFloorSections [j].OpenedPositionBesides (k) || noRoom ? 1 : 0, 2) : Random.Range (mFloorSections [j].OpenedPositionBesides (k) || noRoom ? 1 : 0, 3);
							}
							mFloorSections [j].iterated [k] = 5;
						} else {

							// On the second pass, a Closed section over an unwalled one sets piece
							// 2 to 0 if its right neighbour is in that state, else piece 0 if the
							// left one is.
							if(i!=0 && !previousFloor.mFloorSections[j].hasAWall && mFloorSections[j].Closed){
								if(!previousFloor.mFloorSections[ToRight(j)].hasAWall && mFloorSections[ToRight(j)].Closed){
									mFloorSections[j][2]=0;
								}else if(!previousFloor.mFloorSections[ToLeft(j)].hasAWall && mFloorSections[ToLeft(j)].Closed){
									mFloorSections[j][0]=0;
								}
							}

							if (mFloorSections [j] [k] == 0 && mFloorSections [j].OpenedPositionBesides (k)) {
								mFloorSections [j] [k] = mFloorSections [j].hasAWall ? 1 : Random.Range (1, 3);
							}
						}

						// Traps are tried once per piece per enable, on the second pass, above
						// tier 0 and not for Flappy or HexagonArrow; this floor's pieceTraps must
						// be set for pieces valued 1 or 2.
						if (i > 0 && floorDisplacement.current.tier>0 && GameManager.preferences.currentCharacter!=GameManager.CurrentCharacter.Flappy && GameManager.preferences.currentCharacter!=GameManager.CurrentCharacter.HexagonArrow) {
							// Over a 2, a tU trap below, or a 0 with a trap beside it, no down
							// trap is tried; in both branches a 0 piece removes the up trap of the
							// piece below.
							if (previousFloor.mFloorSections[j][k] == 2 || (previousFloor.mFloorSections[j].pieceTraps[k]!=null && previousFloor.mFloorSections[j].pieceTraps[k].tU || (previousFloor.mFloorSections [j] [k] == 0 && previousFloor.mFloorSections [j].TrapBesides (k)))) {
								if (mFloorSections [j] [k] == 2) {
									mFloorSections [j].pieceTraps [k].TryLeftTrap ();
									mFloorSections [j].pieceTraps [k].TryRightTrap ();
								} else if (mFloorSections [j] [k] == 1) {
									mFloorSections [j].pieceTraps [k].TryUpTrap ();
								} else  if(previousFloor.mFloorSections[j].pieceTraps[k]!=null) {
									previousFloor.mFloorSections [j].pieceTraps [k].RemoveUpTrap ();
								}
							}else if (mFloorSections [j] [k] == 2) {
								mFloorSections [j].pieceTraps [k].TryLeftTrap ();
								mFloorSections [j].pieceTraps [k].TryRightTrap ();
								mFloorSections [j].pieceTraps [k].TryDownTrap ();
							} else if (mFloorSections [j] [k] == 1) {
								mFloorSections [j].pieceTraps [k].TryUpTrap ();
								mFloorSections [j].pieceTraps [k].TryDownTrap ();
							} else if(previousFloor.mFloorSections[j].pieceTraps[k]!=null) {
								previousFloor.mFloorSections [j].pieceTraps [k].RemoveUpTrap ();
							}
						}
					}
				}
			}
		}
	}

	int OpenedSpaceRequired(int sectionIndex, int pieceIndex, int direction){
		if (mFloorSections[sectionIndex].OpenedPositionBesides(pieceIndex)) {
			return -2;
		}

		// Works on copies; pieces this floor has already assigned become -1 unless the value below
		// them is 2.
		int[] asigned = (int[])previousFloor.mFloorSections [sectionIndex].FloorPieces.Clone ();
		for (int i = 0; i < 3; i++) {
			if(mFloorSections[sectionIndex].asigned[i] && asigned[i]!=2){
				asigned[i]=-1;
			}
		}

		int dIndex = (direction == 1 ? ToRight (sectionIndex) : ToLeft (sectionIndex));
		int[] desired = (int[])previousFloor.mFloorSections [dIndex].FloorPieces.Clone ();
		for (int i = 0; i < 3; i++) {
			if(mFloorSections[dIndex].asigned[i] && desired[i]!=2){
				desired[i]=-1;
			}
		}
		return RandomIndexOf(DisponiblePositions (asigned, desired, direction));
	}

	/// <summary>
	/// Joins own and side into six values, own first for dir 1 and side first otherwise, reversed
	/// for dir -1. Each 2 toggles inside; while inside, -1 returns {-1}, 1 adds i-1 and 0 records
	/// i-1 as the fallback. With dir 1, own {2,1,0} and side {0,1,2}, the 1s at positions 1 and 4
	/// give {0,3}. With no 1 inside, the last 0 is returned, and with nothing inside, {0}; the
	/// result is never empty.
	/// </summary>
	int[] DisponiblePositions(int[] own, int[] side, int dir){
		List<int> forIteration = new List<int> ();
		List<int> disponibles = new List<int> ();

		for (int i = 0; i < own.Length; i++) {
			forIteration.Add(dir == 1?own[i]:side[i]);
		}

		for (int i = 0; i < side.Length; i++) {
			forIteration.Add(dir == 1?side[i]:own[i]);
		}

		if (dir == -1)
			forIteration.Reverse ();

		bool isInside=false;
		int last = 0;

		for (int i = 0; i < forIteration.Count; i++) {
			if (forIteration [i] == 2) {
				isInside = !isInside;
			} else {
				if (isInside && forIteration [i] == -1) {
					return new int[]{-1};
				}
				if(isInside && forIteration[i]==0){
					last=i-1;
				}else if (isInside && forIteration [i] == 1) {
					disponibles.Add (i - 1);
				}
			}
		}

		return disponibles.Count>0 ? disponibles.ToArray () : new int[]{last};
	}

	int RandomIndexOf(int[] thisArray){
		return thisArray [Random.Range (0, thisArray.Length)];
	}

	/// <summary>
	/// Indices wrap around the six sections: ToLeft(5) is 0 and ToRight(0) is 5.
	/// </summary>
	int ToLeft(int current){
		if (current == 5)
			return 0;
		return current+1;
	}

	int ToRight(int current){
		if (current == 0)
			return 5;
		return current - 1;
	}

	/// <summary>
	/// Puts the floor 2.5 times mapScale above previousFloor and sets craftMe, so the next OnEnable
	/// crafts it there.
	/// </summary>
	void OnDisable(){
		if (previousFloor != null) {
			transform.position = previousFloor.gameObject.transform.position + Vector3.up * 2.5f*floorDisplacement.current.mapScale;
		}
		craftMe = true;
	}

	/// <summary>
	/// Clears both arrays before crafting; iterated records which rule set each piece, 1 to 5, and
	/// this class only writes it.
	/// </summary>
	void Reset(){
		for (int i = 0; i < mFloorSections.Length; i++) {
			for(int j=0;j<3;j++){
				mFloorSections[i].asigned[j] = false;
				mFloorSections[i].iterated[j]=0;
			}
		}
	}
}
