/*
 * Fills a UI Image in proportion to current points over the record read from PlayerPrefs at Start.
 * Once the record is reached or beaten, the bar stays full and its colour pulses along animC.
 * Nothing updates while the record is 5 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarFiller : MonoBehaviour 
{
	public AnimationCurve animC;

    private int currentPoints;
    private int maxPoints;
	Image bar;

	float T = 0;
	Color mColor;

	void Start () 
	{
        bar = GetComponent<Image>();
        maxPoints = PlayerPrefs.GetInt(GameManager.preferences.prefName);
		mColor = bar.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentPoints = GameManager.preferences.currentPoints;

        if (maxPoints > 5)
        {
            if (currentPoints >= maxPoints)
            {
                T += Time.deltaTime * 2.5f;

                bar.color = (mColor + new Color(0, 0, 0, 1)) * animC.Evaluate(T);
                bar.fillAmount = 1;
            }
            else
            {
                // e.g. 3 points against a record of 12 fills a quarter of the bar.
                bar.fillAmount = currentPoints == 0 ? 0 : ((float)currentPoints / maxPoints);
            }
        }		
	}
}
