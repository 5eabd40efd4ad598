/*
 * Eases this object through a repeating loop of rotations, about two seconds per leg. asignT
 * advances the blend each frame. Past 1, it makes the reached rotation the new start and steps
 * asignC, which maps the step to a target. The targets run rotCenter, rot2, rotCenter, rot3,
 * rotCenter, rot1, then back to rotCenter.
 */
using UnityEngine;

public class rotateCube : MonoBehaviour
{

    public Vector3 rot1;
    public Vector3 rot2;
    public Vector3 rot3;
    public Vector3 rotCenter;
    Vector3 rotObj;
    Vector3 lastRot;

    float T;
    float asignT
    {
        get { return T; }
        set
        {
            if (value > 1)
            {
                lastRot = rotObj;
                asignC += 1;
                // Resetting to 0 drops the overshoot, so each leg lasts slightly more than two
                // seconds.
                T = 0;
            }
            else
            {
                T = value;
            }
        }
    }

    int C;
    int asignC
    {
        get { return C; }
        set
        {
            // After 5 the counter wraps to 0.
            C = (value <= 5 ? value : 0);
            switch (C)
            {
                case 5: rotObj = rot1; break;
                case 1: rotObj = rot2; break;
                case 3: rotObj = rot3; break;
                default: rotObj = rotCenter; break;

            }

        }
    }

    // Use this for initialization
    void Start()
    {
        rotObj = rotCenter;
        lastRot = rot1;
    }

    // Update is called once per frame
    void Update()
    {
        // Adding half of deltaTime per frame makes a leg take two seconds.
        asignT += Time.deltaTime / 2;

        transform.rotation = Quaternion.Lerp(Quaternion.Euler(lastRot), Quaternion.Euler(rotObj), T);
    }
}
