/*
 * Cycles material colours through myColors, spending one second blending each colour into the next
 * and wrapping back to the first. Standard materials get half-brightness colours and diffuse
 * materials get the full colour, both with alpha raised by 1.
 */
using UnityEngine;

public class MatPulsation_HexagonFloor : MonoBehaviour
{
    public Color[] myColors;
    public Material[] myMaterials;
    public Material[] myMaterialsDiffuse;

    float T = 0;

	// Update is called once per frame
	void Update () 
	{
		if(myColors.Length > 1)
        {
			foreach (Material mat in myMaterials)
                mat.color = Color.Lerp(myColors[(int)T] / 2 + new Color(0,0,0,1), myColors[TIncremented()] / 2 + new Color(0, 0, 0, 1), T - (int)T);

			foreach (Material mat in myMaterialsDiffuse)
				mat.color = Color.Lerp(myColors[(int)T] + new Color(0, 0, 0, 1), myColors[TIncremented()] + new Color(0, 0, 0, 1), T - (int)T);


            T += Time.deltaTime;

            if (T >= myColors.Length)
                T = 0;
		}
	}

    int TIncremented()
    {
        int tr = (int)T;

        // Past the last index the next colour wraps to index 0.
        if (tr >= myColors.Length - 1)
            return 0;
        else
            return tr + 1;
    }
}
