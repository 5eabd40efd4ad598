/*
 * Shows one character or purchase entry in the store: name, icon, price and lock state, plus an
 * info button that toggles a shared information panel. Assigning PlayerData fills the display and
 * registers the click handlers; Start assigns the serialized value back through the setter to run
 * that setup. The panel references and its open state are static, so every entry drives the same
 * panel. Each entry tracks whether the panel shows its own text, which decides whether a click
 * closes the panel or switches its content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CharDisplayerStore : MonoBehaviour 
{
    //info panel feedback
    public static UnlockRequirementsDisplay reqDisplay;
    /// <summary>
    /// Shared by all entries and reset in OnEnable, so the panel is treated as closed whenever the
    /// store is re-enabled.
    /// </summary>
    public static bool infoPanelDisplayed;
    public static Animator infoPanelAnimator;
    public static Text infoDisplay;
    /// <summary>
    /// Recomputed each frame in Update by comparing the panel text with this entry's message.
    /// </summary>
    public bool showingMyInfo;

	[SerializeField]
	CharacterMenu_Selection playerData;
	public Text nameDisplay;
    public Text infoButtonText;
	public Text purchaseButtonText;
	public Image iconDisplay;
	public Button purchaseButton;
	public Button infoButton;

	public GameObject unlockPanel;

	public CharacterMenu_Selection PlayerData
	{ 
		set
		{
			playerData = value;

            // Once the flag is true in memory it is kept. Otherwise it is read from PlayerPrefs,
            // where a stored 1 means unlocked and a missing key means locked.
            if (!playerData.unlocked)
                playerData.unlocked = PlayerPrefs.HasKey(playerData.name) ? PlayerPrefs.GetInt(playerData.name)==1 : false;

			nameDisplay.text = playerData.name;
			iconDisplay.sprite = playerData.icon;
			purchaseButtonText.text = PriceButtonText();

			if (playerData.mapImage != null)
			{ 
				GetComponent<Image>().sprite = playerData.mapImage;
                // Dividing white by 1.75 darkens the background and also lowers its alpha to about
                // 0.57.
                GetComponent<Image>().color = Color.white / 1.75f;
			}
            
            #region Toggle Info Panel

            // Each run of the setter adds a new trigger entry, so every further assignment adds
            // another listener to the same button.
            EventTrigger infoTigger = infoButton.GetComponent<EventTrigger>();
            EventTrigger.Entry infoClick = new EventTrigger.Entry();

            infoClick.eventID = EventTriggerType.PointerClick;
            // Three cases. If the panel is closed, it opens with this entry's data. If it is open
            // on this entry, it closes. If it is open on another entry, this entry's data is
            // swapped in and the panel stays open.
            infoClick.callback.AddListener((eventData) =>
            {
                if (!infoPanelDisplayed)
                {
                    reqDisplay.MyData = playerData.conditionToUnlock;
                    infoDisplay.text = playerData.msg;
                    
                    infoPanelAnimator.SetBool("BeingDisplayed",true);
                    infoPanelDisplayed = true;
                }
                else if (showingMyInfo)
                {
                    infoPanelAnimator.SetBool("BeingDisplayed",false);
                    infoPanelDisplayed = false;
                }
                else
                {
                    reqDisplay.MyData = playerData.conditionToUnlock;
                    infoDisplay.text = playerData.msg;
                }
            });

            infoTigger.triggers.Add(infoClick);

            #endregion

            #region Toggle

            EventTrigger triggerPurchase = purchaseButton.GetComponent<EventTrigger>();
			EventTrigger.Entry pointerClickConfirm = new EventTrigger.Entry();

			pointerClickConfirm.eventID = EventTriggerType.PointerClick;

            // The purchase handler is chosen by exact display name; any other name gets a trigger
            // entry with no listener.
            if (playerData.name == "Neon Tesseract")
            {
                pointerClickConfirm.callback.AddListener((eventData) => { mSoomla_StoreManager.BuyChar1(); });
            }
            else if (playerData.name == "Flapster")
            {
                pointerClickConfirm.callback.AddListener((eventData) => { mSoomla_StoreManager.BuyChar2(); });
            }
            else if (playerData.name == "Super Ink Boy")
            {
                pointerClickConfirm.callback.AddListener((eventData) => { mSoomla_StoreManager.BuyChar3(); });
            }
            else if (playerData.name == "Hexagon Arrow")
            {
                pointerClickConfirm.callback.AddListener((eventData) => { mSoomla_StoreManager.BuyChar4(); });
            }
            else if (playerData.name == "No more ads")
            {
                pointerClickConfirm.callback.AddListener((eventData) => { mSoomla_StoreManager.BuyNoAbs();  });
            }

            triggerPurchase.triggers.Add(pointerClickConfirm);

			// When _sceneToLoad is 0 the entry becomes an icon-only tile: the name and info button
			// are destroyed and the icon is centred horizontally at double scale.
			if (playerData._sceneToLoad == 0)
            {
                Destroy(nameDisplay.gameObject);
                Destroy(infoButton.gameObject);

                iconDisplay.rectTransform.anchoredPosition = new Vector2(0, iconDisplay.rectTransform.anchoredPosition.y);
                iconDisplay.rectTransform.localScale = new Vector3(2, 2, 1);
            }

            #endregion
        }
	}

    void Awake()
    {
        reqDisplay = GameObject.Find("Info_Panel").GetComponent<UnlockRequirementsDisplay>();
        infoPanelAnimator = GameObject.Find("Info_Panel").GetComponent<Animator>();
        infoDisplay = GameObject.Find("InfoPanel_Text").GetComponent<Text>();
    }

    void OnEnable()
    {
        infoPanelDisplayed = false;
    }

    void Start()
    {
        PlayerData = playerData;
    }

	void Update () 
	{
        // Entries with _sceneToLoad 0 only refresh the lock overlay, since their name and info
        // button were destroyed in the setter.
        if(playerData!=null && playerData._sceneToLoad != 0)
        {
            unlockPanel.SetActive(!playerData.CheckLockStatus());
            // The arrow direction uses showingMyInfo from the previous frame, because it is
            // recomputed on the next line.
            infoButtonText.text = infoPanelDisplayed && showingMyInfo ? ">\nI\nN\nF\nO\n>" : "<\nI\nN\nF\nO\n<";
            showingMyInfo = infoDisplay.text.Equals(playerData.msg);
        }
        else if (playerData != null)
        {
            unlockPanel.SetActive(!playerData.CheckLockStatus());
        }
	}

    string PriceButtonText()
    {
        // Formats with two decimals and a euro sign, e.g. 1.5 becomes "Buy 1.50€"; the decimal
        // separator follows the current culture.
        return "Buy "+playerData.moneyPrice.ToString("0.00") + "€";
    }
}
