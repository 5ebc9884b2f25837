/*
 * Holds a message label and a development-purchase toggle; the class has no methods.
 */
using UnityEngine;

public class StoreHandler_Amazon : MonoBehaviour
{
    private string key;

	public UILabel  o_storeMessage;

    // For development builds!
    public bool b_devBuy = false;
}
