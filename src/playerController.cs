/*
 * Moves, jumps and dashes the player's rigidbody from keyboard input or from calls by other
 * components, and lets listeners hook animation delegates. Contacts with floor objects below the
 * body's centre set grounded and restore the extra jumps; OnCollisionExit clears grounded.
 * HexagonArrow moves by physics forces, while the other characters move by translation. Jump and
 * dash sounds use the fxVol preference, defaulting to full volume.
 */
using UnityEngine;

public class playerController : MonoBehaviour {
    public delegate void AnimAction();
    public static playerController myPlayer;
    /// <summary>
    /// Cleared when any floor contact ends, even if another floor is still touched; the next stay
    /// event sets it again.
    /// </summary>
    public bool grounded;
    public AnimAction toRightAction;
    public AnimAction toLeftAction;
    public AnimAction jumpAction;

    /// <summary>
    /// A value of -1 allows unlimited air jumps.
    /// </summary>
    public int maxExtraJumps;
    private int extraJumps;

    public float speedMultiplier = 1;
    public float jumpMultiplier = 1;

    Rigidbody myRB;

    /// <summary>
    /// 1 after ToLeftPressed and -1 after ToRightPressed; the dash uses it to pick its side.
    /// </summary>
    public int direction = 1;
    private void Awake()
    {
        myPlayer = this;
        myRB = GetComponent<Rigidbody>();
    }
    // Use this for initialization
    void Start () {
        extraJumps = maxExtraJumps;
	}

    private void Update()
    {
        if (Input.GetKey("a"))
        {
            ToLeftPressed();
        }
        if (Input.GetKey("d"))
        {
            ToRightPressed();
        }
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            DashToDirection();
        }
        if(Input.GetKeyDown(KeyCode.Space))
        {
            JumpAction();
        }
    }


    private void OnCollisionStay(Collision other)
    {
        if(other.gameObject.tag == "floor")
        {
            for (int i = 0; i < other.contacts.Length; i++)
            {
                // The vector from the centre to the contact point points downward when the contact
                // is under the player. Below -0.5 means within about 60 degrees of straight down.
                Vector3 normal = (other.contacts[i].point - transform.position).normalized;
                {
                    if (normal.y < -0.5f)
                    {
                        extraJumps = maxExtraJumps;
                        grounded = true;
                        break;
                    }
                }
            }
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "floor")
        {
            grounded = false;
        }
    }

    public void JumpAction()
    {
        // With maxExtraJumps at -1 the count goes negative, but the jump is still allowed.
        if ((grounded || extraJumps > 0 || maxExtraJumps == -1))
        {
            
            if (jumpAction != null)
            {
                jumpAction();
            }

            myRB = GetComponent<Rigidbody>();
            // Zeroing velocity first makes every jump the same height, whatever the fall speed.
            myRB.velocity = Vector3.zero;
            Vector3 forces = Vector3.up * 4.5f;
            if (!grounded)
            {
                // An air jump adds 2 to the base 4.5, giving 6.5 before jumpMultiplier; with a
                // multiplier of 2 that is 13.
                forces += Vector3.up * 2;
                extraJumps -= 1;
                GameObject fxObject = GameObject.Find("FXAudio");
                if (fxObject)
                {
                    fxObject.GetComponent<AudioSource>().PlayOneShot(AudioControler01.audioController.secondJumpAudio, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);
                }
            }
            else
            {
                GameObject fxObject = GameObject.Find("FXAudio");
                if (fxObject)
                {
                    fxObject.GetComponent<AudioSource>().PlayOneShot(AudioControler01.audioController.firstJumpAudio, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);
                }
            }
            forces *= jumpMultiplier;
            myRB.AddForce(forces, ForceMode.Impulse);
        }
    }
    public void InterruptJump()
    {
        Vector3 rbVel = myRB.velocity;
        if (rbVel.y > 0)
        {
            // The impulse is three times the upward speed, pointing down. With mass 1, an upward
            // speed of 4 becomes -8.
            myRB.AddForce(new Vector3(0, rbVel.y * -3f, 0), ForceMode.Impulse);
        }

    }

    public void DashToDirection()
    {
        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
        {
           // Other characters get a side impulse 25 times stronger, plus a lift of 3 times
           // speedMultiplier.
           myRB.AddForce(transform.right * direction * speedMultiplier, ForceMode.Impulse);
        }
        else
        {
            myRB.AddForce(transform.right * direction * (speedMultiplier * 25) + transform.up * speedMultiplier * 3, ForceMode.Impulse);
        }
        GameObject fxObject = GameObject.Find("FXAudio");
        if (fxObject)
        {
            fxObject.GetComponent<AudioSource>().PlayOneShot(AudioControler01.audioController.dashAudio, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);
        }

        // The dash animation runs only when both delegates are set; direction 1 plays the left
        // one.
        if (toRightAction != null && toLeftAction != null)
        {
            if (direction == 1)
            {
                toLeftAction();
            }
            else
            {
                toRightAction();
            }
        }
    }

    public void ToRightPressed()
    {
        direction = -1;

        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
        {
            // HexagonArrow is pushed with mass-independent acceleration, while the other
            // characters are moved directly without physics.
            myRB.AddForce(transform.right * direction * Time.deltaTime * speedMultiplier, ForceMode.Acceleration);
        }
        else
        {
            transform.Translate(transform.right * direction * Time.deltaTime * speedMultiplier);
        }

        if (toRightAction != null)
        {
            toRightAction();
        }
    }
    public void ToLeftPressed()
    {
        direction = 1;

        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
        {
            myRB.AddForce(transform.right * direction * Time.deltaTime * speedMultiplier, ForceMode.Acceleration);
        }
        else
        {
            transform.Translate(transform.right * direction * Time.deltaTime * speedMultiplier);
        }

        if (toLeftAction != null)
        {
            toLeftAction();
        }
    }
}
