/*
 * Manages one row of three floor slots (left, centre, right). Each slot holds a piece code 0, 1 or
 * 2, whose prefab is loaded from the Resources folder named by mapPefabsFolder. Setting a slot
 * stores the code, replaces any existing piece at that spawn position with a new instance, and
 * records its PieceTrapAdder. The queries read the codes, with 2 counted as a wall and 0 as open,
 * along with the asigned flags and trap components. iterated only sets the editor gizmo colours.
 */
using UnityEngine;

public class floorSection : MonoBehaviour
{
    public string mapPefabsFolder;

    public Transform[] spawnPositions;

    [SerializeField]
    int[] floorPieces = new int[3];
    public bool[] asigned = new bool[3];
    public int[] iterated = new int[3];
    public PieceTrapAdder[] pieceTraps = new PieceTrapAdder[3];
   

	#region Actualizar

	#region SetVariables

	public int[] FloorPieces
    {
        get { return floorPieces; }
    }

    /// <summary>
    /// Writing a slot rebuilds its piece even when the code is unchanged; reading returns the
    /// stored code. An index outside 0 to 2 throws from the arrays.
    /// </summary>
    public int this[int index]
    {
        set
        {
            floorPieces[index] = value;
            GameObject piece = GetFloorSection(index);

            pieceTraps[index] = piece.GetComponent<PieceTrapAdder>();

            if (null != pieceTraps[index])
                pieceTraps[index].prefabPath = "GameObjects/" + mapPefabsFolder + "/";

            if (piece)
                piece.transform.SetParent(spawnPositions[index]);
        }
        get
        {
            return floorPieces[index];
        }
    }

    /// <summary>
    /// left_Floor, center_Floor and right_Floor behave like the indexer for slots 0, 1 and 2.
    /// </summary>
    public int left_Floor
    {
        set
        {
            floorPieces[0] = value;
            GameObject piece = GetFloorSection(0);

            pieceTraps[0] = piece.GetComponent<PieceTrapAdder>();

            if (null != pieceTraps[0])
                pieceTraps[0].prefabPath = "GameObjects/" + mapPefabsFolder + "/";

            if (piece)
                piece.transform.SetParent(spawnPositions[0]);
        }
        get
        {
            return floorPieces[0];
        }
    }

    public int center_Floor
    {
        set
        {
            floorPieces[1] = value;
            GameObject piece = GetFloorSection(1);

            pieceTraps[1] = piece.GetComponent<PieceTrapAdder>();

            if (null != pieceTraps[1])
                pieceTraps[1].prefabPath = "GameObjects/" + mapPefabsFolder + "/";

            if (piece)
                piece.transform.SetParent(spawnPositions[1]);
        }
        get
        {
            return floorPieces[1];
        }
    }

    public int right_Floor
    {
        set
        {
            floorPieces[2] = value;
            GameObject piece = GetFloorSection(2);
            pieceTraps[2] = piece.GetComponent<PieceTrapAdder>();

            if (null != pieceTraps[2])
                pieceTraps[2].prefabPath = "GameObjects/" + mapPefabsFolder + "/";

            if (piece)
                piece.transform.SetParent(spawnPositions[2]);
        }
        get
        {
            return floorPieces[2];
        }
    }
    #endregion

    /// <summary>
    /// For direction 1 the check starts at the right slot and moves inward. A wall on the right
    /// gives 1, a centre wall behind a code-1 right slot gives 2, and a left wall behind two code-1
    /// slots gives 3. Any other direction mirrors this from the left, and 0 means no pattern
    /// matched. Example: left 2, centre 1, right 1 with direction 1 gives 3.
    /// </summary>
    public int Blocked(int direction)
	{
        if (direction == 1)
        {
            if (right_Floor == 2)
                return 1;

            if (center_Floor == 2 && right_Floor == 1)
                return 2;

            if (right_Floor == 1 && center_Floor == 1 && left_Floor == 2)
                return 3;
                
        }
        else
        {
            if (left_Floor == 2)
                return 1;

            if (center_Floor == 2 && left_Floor == 1)
                return 2;

            if (left_Floor == 1 && center_Floor == 1 && right_Floor == 2)
                return 3;
        }

        return 0;
	}

	//versión que no depende de la varibale de la generación
	public int Blocked()
	{
		// The right-side patterns are checked first, so a row that matches both sides reports the
		// right-side count; e.g. left 2, centre 0, right 2 gives 1.
		if (right_Floor == 2)
			return 1;


		if (center_Floor == 2 && right_Floor == 1)
			return 2;

		if (right_Floor == 1 && center_Floor == 1 && left_Floor == 2)
			return 3;

		if (left_Floor == 2)
			return 1;

		if (center_Floor == 2 && left_Floor == 1)
			return 2;

		if (left_Floor == 1 && center_Floor == 1 && right_Floor == 2)
			return 3;

		return 0;
	}

    /// <summary>
    /// Returns the wall index, preferring right, then centre, then left; returns -1 when no slot
    /// holds 2.
    /// </summary>
    public int WallPosition()
    {
        if (right_Floor == 2)
            return 2;

        if (center_Floor == 2)
            return 1;

        if (left_Floor == 2)
            return 0;

        return -1;
    }

    public bool hasAWall
    {
        get
        {
            for (int i = 0; i < floorPieces.Length; i++)
            {
                if (floorPieces[i] == 2)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// True only when every slot is non-zero and its asigned flag is set; asigned is public and is
    /// not set in this class.
    /// </summary>
    public bool Closed
    {
        get
        {
            for (int i = 0; i < floorPieces.Length; i++)
            {
                if (floorPieces[i] == 0 || !asigned[i])
                    return false;
            }

            return true;
        }
    }

	#region Comprobaciones

	/// <summary>
	/// Index 1 (centre) asks whether either side slot is assigned and open; any other index asks
	/// only about the centre slot.
	/// </summary>
	public bool OpenedPositionBesides(int index)
	{
		switch (index)
		{
			case 1:
				return (right_Floor == 0 && asigned[2]) || (left_Floor == 0 && asigned[0]);

			default:
				return center_Floor == 0 && asigned[1];
		}
	}

	/// <summary>
	/// Reads tU from the neighbouring trap components. A pieceTraps entry stays null until its slot
	/// has been set, and stays null if the prefab has no PieceTrapAdder.
	/// </summary>
	public bool TrapBesides(int index)
	{ 
		switch (index)
		{
			case 1:
				return pieceTraps[0].tU || pieceTraps[2].tU;

			default:
				return 	pieceTraps[1].tU;
		}
	}
    #endregion

    #region To Move later

    private GameObject GetFloorSection(int pos)
    {
        GameObject piece = null;
        int pieceType = floorPieces[pos];

        // Only the first child is destroyed, and Destroy takes effect at the end of the frame, so
        // the old piece still exists while the new one is created.
        if (spawnPositions[pos].childCount > 0)
            Destroy(spawnPositions[pos].GetChild(0).gameObject);

        // ResourcesLocation returns an empty string for codes other than 0, 1 and 2.
        piece = (GameObject)Instantiate(Resources.Load(ResourcesLocation(pieceType)), spawnPositions[pos].position, spawnPositions[pos].rotation);

        // The new piece takes the scale of floorDisplacement.current rather than that of the spawn
        // point.
        piece.transform.localScale = floorDisplacement.current.transform.localScale;
        piece.tag = "floor";

        if (piece.transform.childCount > 0)
        {
            // For the Flappy and HexagonArrow characters the piece's first child is tagged deadly;
            // for all others it is tagged floor.
            if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.Flappy ||
               GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
            {
                piece.transform.GetChild(0).tag = "deadly";
            }
            else
            {
                piece.transform.GetChild(0).tag = "floor";
            }
        }

        return piece;
    }

    string ResourcesLocation(int num)
    {
        string location = string.Empty;

        switch (num)
        {
            case 0:
                location = "GameObjects/"+mapPefabsFolder+"/TestModels_Empty";
                break;
            case 1:
                location = "GameObjects/" + mapPefabsFolder + "/TestModels_CollMesh_01";
                break;
            case 2:
                location = "GameObjects/" + mapPefabsFolder + "/TestModels_CollMesh_02";
                break;
        }
        return location;
    }
    #endregion

    void OnDrawGizmos()
    {
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            // Codes 1 to 5 in iterated map to white, blue, red, green and cyan; any other value
            // draws black.
            Gizmos.color = iterated[i] == 1 ? Color.white : iterated[i] == 2 ? Color.blue : iterated[i] == 3 ? Color.red : iterated[i] == 4 ? Color.green : iterated[i] == 5 ? Color.cyan : Color.black;

            Gizmos.DrawSphere(spawnPositions[i].position, 0.5f);

        }
    }

	#endregion
}
