/*
 * Keeps a UI marker over the player's on-screen position, spinning it at 45 degrees per real
 * second and scaling it between 0.75 and 1.15 along animC. Dividing by Time.timeScale keeps it
 * moving while game time is slowed.
 */
using UnityEngine;

public class DeathIndicatorRotation : MonoBehaviour 
{
	public AnimationCurve animC;

	Transform player;
	Canvas parentCanvas;
	float time;

	void Start () 
    {
        player = GameObject.Find("temp_Player").transform;
        parentCanvas = transform.root.GetComponent<Canvas>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        time += Time.deltaTime / Time.timeScale;

		transform.Rotate(Vector3.forward * Time.deltaTime * 45 * (1/Time.timeScale));
        // Converts the screen point to canvas-local space by moving the origin to the canvas
        // centre and dividing by the scale factor.
        GetComponent<RectTransform>().localPosition = ((Vector2)Camera.main.WorldToScreenPoint(player.position) - new Vector2(parentCanvas.pixelRect.width / 2, parentCanvas.pixelRect.height / 2)) / parentCanvas.scaleFactor;

        transform.localScale = Vector3.Lerp(Vector3.one*0.75f,Vector3.one*1.15f, animC.Evaluate(time));
	}
}
