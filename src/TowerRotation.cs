/*
 * Turns the tower between six yaw positions, 0 to 5, spaced 60 degrees apart. Setting CurrentRot
 * stores the index and restarts a coroutine that eases the rotation toward it each frame. The game
 * steps wrap around all six positions, while the menu steps keep the tower on positions 5, 0 and
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TowerRotation : MonoBehaviour {
    public static TowerRotation current;

    [SerializeField]
    private int currentRot;
    public float rotFade;

    /// <summary>
    /// Any assignment, even of the same value, cancels the running ease and starts a new one from
    /// the current rotation.
    /// </summary>
    public int CurrentRot
    {
        get{ return currentRot; }
        set
        {
            currentRot = value;
            StopAllCoroutines();
            StartCoroutine(startRotation(currentRot));
        }
    }

    private void Awake()
    {
        current = this;
    }

    public void RotateToLeft()
    {
        // Wraps 5 to 0, just as RotateToRight wraps 0 to 5.
        CurrentRot = CurrentRot == 5 ? 0 : currentRot + 1;
    }

    public void RotateToRight()
    {
        CurrentRot = CurrentRot == 0 ? 5 : currentRot - 1;
    }

    public void ToLeftMenu()
    {
        // From 1 the next step would be 2, so the tower stays at 1; from 0 it moves to 1.
        int next = CurrentRot == 5 ? 0 : currentRot + 1;
        if (next == 2 || next == 3)
        {
            CurrentRot = 1;
        }
        else
        {
            CurrentRot = next;
        }
    }

    public void ToRightMenu()
    {
        int next = CurrentRot == 0 ? 5 : currentRot - 1;
        // From 5 the next step would be 4, so the tower stays at 5; from 0 it moves to 5.
        if (next == 4 || next == 3)
        {
            CurrentRot = 5;
        }
        else
        {
            CurrentRot = next;
        }
    }

    System.Collections.IEnumerator startRotation(int to)
    {
        // Vector3 inequality is approximate, so the loop ends once the angles come within Unity's
        // small tolerance. eulerAngles runs 0 to 360, which matches the 0 to 300 targets.
        while(transform.eulerAngles != PositionToEuler(to))
        {                
            // The factor of 60 makes rotFade the fraction covered per frame at 60 frames per
            // second. With rotFade 0.1, each frame closes about a tenth of the remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(PositionToEuler(CurrentRot)), rotFade * Time.deltaTime * 60);
            yield return 1;
        }
    }

    Vector3 PositionToEuler(int num)
    {
        return new Vector3(0, num * 60, 0);
    }
}
