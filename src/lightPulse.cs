/*
 * Scales this object each frame by a shared pulse value read from MatPulsation_Temp_NeonFloor.
 * Either axis can stay fixed at its maximum, and depth stays 1.
 */
using UnityEngine;

public class lightPulse : MonoBehaviour {

    public Vector2 maxScale;
    public bool axisXFixed;
    public bool axisYFixed;

	// Update is called once per frame
	void Update () {
        float x = MatPulsation_Temp_NeonFloor.curveCurrentValue;

        transform.localScale = new Vector3(axisXFixed ? maxScale.x : x * maxScale.x, axisYFixed ? maxScale.y : x *  maxScale.y, 1);
	}
}
