/*
 * Scrolls the tower's floor pieces downward, and optionally the tower texture, at a speed that
 * other code raises while the player climbs. Awake sets the vertical scale and the static
 * instance. Start resets speed and tier and decides per character whether floors move from the
 * first frame. playerBasicBehaviour later switches move on and ramps speed toward maxSpeed, and
 * IncreaseTier raises the limits per character.
 */
using UnityEngine;

public class floorDisplacement : MonoBehaviour
{
    public static floorDisplacement current;
    public Transform[] floors;
    public Material towerMaterial;
    public float mapScale;
    public bool move;
    public bool displaceTowerTexture;
    public float speed;
    public float speedIncreaseRate;
    public float maxSpeed;
    public float initialSpeed;
    public int tier;
    [SerializeField] float textureSpeed;
    bool once;

    private void Awake()
    {
        // mapScale stretches the object vertically, and the recycle height in Update scales with
        // it.
        transform.localScale = new Vector3(1, mapScale, 1);
        current = this;
    }

    // Use this for initialization
    void Start()
    {
        if (displaceTowerTexture) { towerMaterial.SetTextureOffset("_MainTex", Vector2.zero); }
        tier = 0;
        once = false;
        speed = initialSpeed;
        // Only HexagonArrow starts with moving floors; for the others, move stays false until
        // playerBasicBehaviour sets it.
        if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.HexagonArrow)
        {
            move = true;
        }
        else
        {
            move = false;
        }

        if(GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.MeatCube)
        {
            // MeatCube starts at tier 2, so its first IncreaseTier already passes its reset
            // threshold of 2.
            tier = 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //----------TOWER MOVEMENT------------
        if (move)
        {
            if (!once)
            {
                once = true;
            }
            for (int i = 0; i < floors.Length; i++)
            {
                floors[i].Translate(Vector3.down * Time.deltaTime * speed);
                // The offset moves once per floor per frame, and subtracting Vector2.down adds to
                // y. With speed 2, textureSpeed 10, a 0.02 s frame and three floors, y rises by
                // 0.012 per frame.
                if (displaceTowerTexture) { towerMaterial.SetTextureOffset("_MainTex", towerMaterial.GetTextureOffset("_MainTex") - (Vector2.down * Time.deltaTime * speed) / textureSpeed); }
                // Toggling the floor off and on runs the OnDisable and OnEnable callbacks of its
                // components; its position is not changed here.
                if (floors[i].transform.position.y <= -2.5f * mapScale)
                {
                    floors[i].gameObject.SetActive(false);
                    floors[i].gameObject.SetActive(true);
                }
            }
        }

        //-----------END TOWER MOVEMENT-------
	}

    public void IncreaseTier()
    {
        // Each listed character raises maxSpeed, multiplies the ramp rate and raises the trap
        // ratio; any other character gets no change.
        if(GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.Neon)
        {
            maxSpeed += 0.1f;
            speedIncreaseRate *= 1.2f;
            tier += 1;
            // From the second tier on, speed drops back to initialSpeed so the faster ramp starts
            // over.
            if(tier > 1) { speed = initialSpeed; }
            GameManager.preferences.trapAppearingRatio += 0.1f;
        }
        else if(GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.FlapBird)
        {
            maxSpeed += 0.15f;
            speedIncreaseRate *= 1.1f;
            tier += 1;
            if (tier > 1) { speed = initialSpeed; }
            GameManager.preferences.trapAppearingRatio += 0.05f;
        }
        else if (GameManager.preferences.currentCharacter == GameManager.CurrentCharacter.MeatCube)
        {
            maxSpeed += 0.25f;
            speedIncreaseRate *= 1.2f;
            tier += 1;
            if (tier > 2) { speed = initialSpeed; }
            GameManager.preferences.trapAppearingRatio += 0.1f;
        }       
    }
}
