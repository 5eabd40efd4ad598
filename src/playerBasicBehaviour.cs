/*
 * Runs the per-frame rules for the player's body and its death. Each frame it pins the depth,
 * cancels yaw and turns the tower when the player crosses a side limit. It also starts and speeds
 * up floor movement as the player climbs, and shows MeatCube's bandages for its remaining lives.
 * Deadly collisions end the run, except that HexagonArrow dies only by trigger and MeatCube first
 * spends lives on traps. A death may show an interstitial ad before the death canvas appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class playerBasicBehaviour : MonoBehaviour
{
    float localT = 0;
    public static playerBasicBehaviour myPlayer;
    public GameObject[] canvasToDisableOnDeath;
    public GameObject[] bandages_MeatBoyOnly;

    public GameObject deathCanvas;
    public Transform limitR;
    public Transform limitL;

    public int lives;
    public float distToSpeedUp;

    private void Awake()
    {
        myPlayer = this;
    }

    private void Start()
    {
        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.Neon)
        {
            Physics.gravity = new Vector3(0, -50f, 0);
        }
        else
        {
            Physics.gravity = new Vector3(0, -35f, 0);
        }
        // Parenting to the tower makes the player turn with it; the yaw reset in Update then keeps
        // its own facing.
        transform.SetParent(GameObject.Find("Tower_Object").transform);
    }
    private void Update()
    {
        localT += Time.deltaTime;

        //FinalPosition Update
        Vector3 pos = transform.position;

        // HexagonArrow sits at depth 8.5, and every other character at 7.5.
        pos.z = GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow ? 8.5f : 7.5f;

        transform.position = pos;

        Vector3 a = transform.rotation.eulerAngles;

        // Zeroing yaw each frame undoes the parent tower's turn on the player's own rotation.
        a.y = 0;

        transform.rotation = Quaternion.Euler(a);
        //End Final Pos Update

        //TOWER ROTATION
        if(transform.position.x >= limitL.position.x && localT > 0.2f)
        {
            TowerRotation.current.RotateToRight();            
            localT = 0;
        }
        else if (transform.position.x <= limitR.position.x && localT > 0.2f)
        {
            TowerRotation.current.RotateToLeft();
            localT = 0;
        }
        //END TOWER ROTATON

        if (transform.position.y > 6)
        {
            floorDisplacement.current.move = true;
        }

        // Above distToSpeedUp, speed grows by speedIncreaseRate per second; the last frame may
        // carry it slightly past maxSpeed.
        if (transform.position.y > distToSpeedUp && floorDisplacement.current.speed < floorDisplacement.current.maxSpeed)
        {
            floorDisplacement.current.speed += floorDisplacement.current.speedIncreaseRate * Time.deltaTime;
        }
        //X BOYS STUFF
        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.MeatCube)
        {
            for(int i = 0; i < bandages_MeatBoyOnly.Length; i++)
            {
                // Bandages up to the life count are shown, but beyond it only the first three
                // indices are hidden.
                if(i < lives)
                {
                    bandages_MeatBoyOnly[i].gameObject.SetActive(true);
                    
                }
                else
                {
                    if(i < 3) { bandages_MeatBoyOnly[i].gameObject.SetActive(false); }
                    
                }
            }
        }
        //END X BOYS STUFF

        //Hexalicious
        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
        {
            Vector3 currentPos = transform.position;

            transform.position = currentPos;            
        }
        //End Hexalicious
    }

    /// <summary>
    /// As a coroutine, the handler can wait one frame between hiding the game canvases and showing
    /// the death canvas.
    /// </summary>
    System.Collections.IEnumerator OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag.Contains("deadly"))
        {
            if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
            {
                yield break;
            }
            // Tags are matched by substring. At zero lives, or on a deadly object whose tag lacks
            // Trap, MeatCube dies like the others.
            if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.MeatCube && lives!=0 && other.gameObject.tag.Contains("Trap"))
            {
                AudioEvents.AudioControllerSIB.OnDamageTaken();
                lives--;
                Debug.Log(lives);
            }
            else
            {
                // Ads are counted only when the flag exists and is 0. The first counted death
                // creates the counter at 0, the next sets it to 1, and the third shows an ad and
                // resets it. After that, an ad comes every second death.
                if (PlayerPrefs.HasKey("AdsBlocked") && PlayerPrefs.GetInt("AdsBlocked") == 0)
                {
                    if (!PlayerPrefs.HasKey("AdCountDown")) { PlayerPrefs.SetInt("AdCountDown", 0); }
                    else if (PlayerPrefs.GetInt("AdCountDown") < 1) { PlayerPrefs.SetInt("AdCountDown", PlayerPrefs.GetInt("AdCountDown") + 1); }
                    else { PlayerPrefs.SetInt("AdCountDown", 0); InterstitialRequester.PopUpAd(); }
                }
                foreach (GameObject g in canvasToDisableOnDeath)
                {
                    g.SetActive(false);
                }

                yield return null;

                deathCanvas.SetActive(true);
            }
        }
    }

    System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        // HexagonArrow dies through this trigger path because the collision path skips it.
        if(GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow && other.tag.Contains("deadly"))
        {
            foreach (GameObject g in canvasToDisableOnDeath)
            {
                g.SetActive(false);
            }

            yield return null;

            deathCanvas.SetActive(true);
        }
    }
}
