/*
 * Animates a character model from player controller events. Start registers its jump, left and
 * right handlers on playerController.myPlayer, and Update keeps the Jumping flag equal to not
 * grounded. A side move snaps the model to a 75 degree yaw, then after 0.2 seconds eases the
 * rotation back to identity.
 */
using UnityEngine;
using System.Collections;

public class MeatBoxBehaviour : MonoBehaviour 
{
    Animator mAnimator;

    void Start()
    {
        mAnimator = GetComponent<Animator>();

        playerController.myPlayer.jumpAction = new playerController.AnimAction(JumpAction);
        playerController.myPlayer.toLeftAction = new playerController.AnimAction(LeftAction);
        playerController.myPlayer.toRightAction = new playerController.AnimAction(RightAction);
    }

    void Update()
    {
        mAnimator.SetBool("Jumping",!playerController.myPlayer.grounded);
    }

    void JumpAction()
    {
        mAnimator.SetBool("Jumping",true);
        mAnimator.SetTrigger("Jump");
    }

    void LeftAction()
    {
        // Stopping first cancels any return-to-centre still running, so it cannot overwrite the
        // new turn.
        StopAllCoroutines();

        transform.rotation = Quaternion.Euler(0,75,0);
        mAnimator.SetBool("Walking", playerController.myPlayer.grounded);
        StartCoroutine("LerpToCenter");
    }

    void RightAction()
	{
        StopAllCoroutines();

		transform.rotation = Quaternion.Euler(0, -75, 0);
		mAnimator.SetBool("Walking", playerController.myPlayer.grounded);
		StartCoroutine("LerpToCenter");
	}

    

    IEnumerator LerpToCenter()
    {
        yield return new WaitForSeconds(0.2f);

        float T = 0;

        Quaternion currentEulers = transform.rotation;

        while (T <= 1)
        {
            // Walking is cleared on every step of the ease, so it stays set only during the 0.2
            // second wait.
            mAnimator.SetBool("Walking", false);

            transform.rotation = Quaternion.Lerp(currentEulers, Quaternion.identity, T);

			// At 5 per second the ease lasts about 0.2 seconds.
			T += Time.deltaTime * 5;
			yield return 1;
        }
    }
}
