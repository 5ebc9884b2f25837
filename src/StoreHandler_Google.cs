/*
 * Buys the six rescue products through Google billing and shows the result on the store message
 * panel. BuyProduct remembers the product and clears the success flag; the purchase events, heard
 * only while enabled, report the outcome. A successful buy credits rescues for that product, logs
 * the purchase and consumes the product.
 */
using UnityEngine;

/// <summary>
/// Google billing for the six rescue products; the store message panel tells the result.
/// </summary>
public class StoreHandler_Google : MonoBehaviour
{
    internal static StoreHandler_Google Instance;

	public UILabel  o_storeMessage;

    private int i_product;

    private bool b_successfulBuy;
    public bool SuccessfulBuy
    {
        get { return b_successfulBuy; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }

    private void OnEnable()
    {
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent    += purchaseFailedEvent;
    }

    private void OnDisable()
    {
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent    -= purchaseFailedEvent;
    }

    /// <summary>
    /// num is 1 to 6, as in GameMenu.BuyProduct.
    /// </summary>
    public void BuyProduct(int num)
    {
        // Kept for the success event; a second BuyProduct before the result replaces it.
        i_product = num;
        b_successfulBuy = false;

        // The product ID ends in "0" plus num, so num 3 gives "03".
        GoogleIAB.purchaseProduct("YOUR_GOOGLE_PRODUCT_ID_0" + num);
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        b_successfulBuy = true;

        RescueHandler.Instance.RescueIAP(i_product);
        FlurryHandler.Instance.PurchaseMade();
        // Consuming the product lets the same product be bought again.
        GoogleIAB.consumeProduct(purchase.productId);

        ShowMessage("Thank you! Your rescues have been added.");
    }

    private void purchaseFailedEvent(string as_error)
    {
        Debug.Log("IAB -- purchase failed: " + as_error);
        b_successfulBuy = false;

        ShowMessage("The purchase was not completed.");
    }

    private void ShowMessage(string as_message)
    {
        o_storeMessage.text = as_message;
        // Puts the message text in place first, then switches the menu to the StoreMessage state.
        GameMenu.Instance.ChangeGUI(GameMenuState.StoreMessage);
    }
}
