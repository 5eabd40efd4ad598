/*
 * Drives a pulsing neon floor from one animation curve. A coroutine started in Start evaluates the
 * curve every frame and applies the inverted value to a border object's height, to the emission or
 * colour of five materials, and to the scale and centred offset of the renderer's main and
 * illumination textures. The curve time only advances while floorDisplacement.current.move is
 * true, so the pulse holds still when that flag is off. The current value is also kept in a static
 * field.
 */
using UnityEngine;
using System.Collections;

public class MatPulsation_Temp_NeonFloor : MonoBehaviour 
{
    public AnimationCurve neonMovementCurve;

    public Material neonLines;
    public GameObject borderEffect;
    public float borderEffectScale;

    Renderer myRenderer;
    public Vector2 minScale;
    public Vector2 maxScale;
    public Material[] matToPulsate;
  
    float _time = 0;
    public static float curveCurrentValue;

	// Use this for initialization
	void Start () 
	{
        myRenderer = GetComponent<Renderer>();
        StartCoroutine(reScaleTexture());
	}

    void Update()
    {
        if (floorDisplacement.current.move)
            _time += Time.deltaTime;
    }

    IEnumerator reScaleTexture()
    {
        _time = 0;

        while (true)
        {
            curveCurrentValue = 1-neonMovementCurve.Evaluate(_time);

            if (borderEffect)
                borderEffect.transform.localScale = new Vector3(borderEffect.transform.localScale.x, ((curveCurrentValue * 0.5f + 0.4f) * borderEffectScale) + (borderEffectScale / 2), borderEffect.transform.localScale.z);

            // A non-empty array needs at least five materials, since indices 0 to 4 are written.
            if (0 < matToPulsate.Length)
            {
                matToPulsate[0].SetColor("_EmissionColor", Color.magenta * curveCurrentValue);
                matToPulsate[1].SetColor("_EmissionColor", Color.magenta * curveCurrentValue);
                matToPulsate[2].SetColor("_EmissionColor", Color.magenta * curveCurrentValue);

                matToPulsate[3].SetColor("_Color", Color.cyan * curveCurrentValue);
                matToPulsate[4].SetColor("_Color", Color.magenta * curveCurrentValue);
            }

            Vector2 textureScale = Vector2.Lerp(minScale, maxScale, curveCurrentValue);

            // Reading renderer.material gives this renderer its own material instance, so the
            // shared asset is not changed.
            myRenderer.material.SetTextureScale("_MainTex", textureScale);
            myRenderer.material.SetTextureScale("_Illum", textureScale);

			// Centres the scaled texture, e.g. a scale of 0.8 gives an offset of 0.1; the x scale
			// is used for both axes.
			float textOffset = (1 - textureScale.x) / 2;

			myRenderer.material.SetTextureOffset("_MainTex", new Vector2(textOffset, textOffset));
			myRenderer.material.SetTextureOffset("_Illum", new Vector2(textOffset, textOffset));

			yield return null;
        }
    }
}
