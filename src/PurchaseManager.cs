/*
 * Wires eight shop buttons to Soomla store purchases and keeps a text label showing the player's
 * balance of paid lives. Awake finds the buttons and the label by scene path and attaches the
 * click handlers, so those objects must exist when the scene loads. Start and then every
 * FixedUpdate rewrite the label from StoreInventory, so a finished purchase shows up with no
 * further wiring. Each click handler buys only on Android or iOS; on any other platform a click
 * does nothing.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour
{

    private Button purchase1;
    private Button purchase2;
    private Button purchase3;
    private Button purchase4;
    private Button purchase5;
    private Button purchase6;
    private Button purchase7;
    private Button purchase8;

    private Text text;

    // Use this for initialization
    void Awake() {
        // GetComponentInChildren also checks the found object itself, so the Button may sit on
        // Purchase1/Button or on any of its children.
        purchase1 = GameObject.Find("Purchase1/Button").GetComponentInChildren<Button>();
		purchase1.onClick.AddListener(() => {purchase1Click();});
        purchase2 = GameObject.Find("Purchase2/Button").GetComponentInChildren<Button>();
		purchase2.onClick.AddListener(() => {purchase2Click();});
        purchase3 = GameObject.Find("Purchase3/Button").GetComponentInChildren<Button>();
		purchase3.onClick.AddListener(() => {purchase3Click();});
        purchase4 = GameObject.Find("Purchase4/Button").GetComponentInChildren<Button>();
		purchase4.onClick.AddListener(() => {purchase4Click();});
        purchase5 = GameObject.Find("Purchase5/Button").GetComponentInChildren<Button>();
		purchase5.onClick.AddListener(() => {purchase5Click();});
        purchase6 = GameObject.Find("Purchase6/Button").GetComponentInChildren<Button>();
		purchase6.onClick.AddListener(() => {purchase6Click();});
        purchase7 = GameObject.Find("Purchase7/Button").GetComponentInChildren<Button>();
		purchase7.onClick.AddListener(() => {purchase7Click();});
        purchase8 = GameObject.Find("Purchase8/Button").GetComponentInChildren<Button>();
		purchase8.onClick.AddListener(() => {purchase8Click();});

        text = GameObject.Find("Shop/Content/Panel/Text").GetComponent<Text>();
	}

    void Start()
    {
        text.text = StoreInventory.GetItemBalance(GameAssets.PAID_LIVES_CURRENCY.ItemId).ToString();

        // Disabling only the Button component stops the no-ads button from reacting once that item
        // is owned, while the button's image stays on screen.
        if (StoreInventory.GetItemBalance(GameAssets.NO_ADS_LTVG.ItemId) > 0)
        {
            purchase1.enabled = false;
        }
    }

    /// <summary>
    /// Polling the balance on every physics step picks up changes from purchases or restores made
    /// elsewhere.
    /// </summary>
    void FixedUpdate()
    {
        text.text = StoreInventory.GetItemBalance(GameAssets.PAID_LIVES_CURRENCY.ItemId).ToString();
    }

    void purchase1Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            // This balance check keeps the no-ads item from being bought a second time once it is
            // owned.
            if ( StoreInventory.GetItemBalance(GameAssets.NO_ADS_LTVG.ItemId) == 0 )
            {
                StoreInventory.BuyItem(GameAssets.NO_ADS_LTVG.ItemId);
            }
        }

    }

    void purchase2Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            // Life packs have no balance check, so they can be bought any number of times.
            StoreInventory.BuyItem(GameAssets.LIVES_5PACK.ItemId);
        }
    }

    void purchase3Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            StoreInventory.BuyItem(GameAssets.LIVES_25PACK.ItemId);
        }
    }

    void purchase4Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            StoreInventory.BuyItem(GameAssets.LIVES_50PACK.ItemId);
        }
    }

    void purchase5Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            StoreInventory.BuyItem(GameAssets.LIVES_125PACK.ItemId);
        }
    }

    void purchase6Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            StoreInventory.BuyItem(GameAssets.LIVES_500PACK.ItemId);
        }
    }

    void purchase7Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            StoreInventory.BuyItem(GameAssets.LIVES_1000PACK.ItemId);
        }
    }

    void purchase8Click()
    {
        if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            // As with purchase1, the unlock item is bought only while its balance is zero.
            if ( StoreInventory.GetItemBalance(GameAssets.UNLOCKED_LTVG.ItemId) == 0 )
            {
                StoreInventory.BuyItem(GameAssets.UNLOCKED_LTVG.ItemId);
            }
        }

    }
}
