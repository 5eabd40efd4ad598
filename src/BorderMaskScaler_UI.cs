/*
 * Sizes a border mask to span the root canvas along one axis minus sideDist, keeping the first
 * size component at 128. The canvas is read in Awake and the size set once in Start, so later
 * canvas resizes are not followed.
 */
using UnityEngine;

public class BorderMaskScaler_UI : MonoBehaviour 
{
    public enum Orientation {Horizontal,Vertical}
    public Orientation orientation;

    RectTransform myTransform;
    RectTransform canvasTransform;

    public float sideDist;

	void Awake () 
    {
        myTransform = GetComponent<RectTransform>();
        canvasTransform = transform.root.GetComponent<RectTransform>();
	}

    void Start()
    {
        if (orientation == Orientation.Horizontal)
        {
            myTransform.sizeDelta = new Vector2(128, canvasTransform.rect.width - sideDist);
        }
        else
        {
            myTransform.sizeDelta = new Vector2(128, canvasTransform.rect.height - sideDist);
        }
    }
}
