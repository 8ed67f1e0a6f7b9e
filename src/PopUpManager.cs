/*
 * Keeps one persistent manager that opens pop-ups: each is instantiated from a prefab and attached
 * under the canvas most recently passed to SetPopUpCanvas, keeping its local layout. Opening one
 * sets popUpOpen, and every later scene load clears it again. Shop pop-ups also receive the item
 * type, ID and source object before being asked for their coin price.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopUpManager : MonoBehaviour
{

    public static PopUpManager instance = null;

    public bool popUpOpen;

    public bool advertIsPlaying;

    //one prefab per PopUpType, in the enum's order
    public GameObject[] popUpPrefabs;

    public GameObject shopPopUpPrefab;

    private Transform popUpCanvas;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
            // Returning here also keeps a duplicate from subscribing a second sceneLoaded handler.
            return;
        }

        DontDestroyOnLoad(this);

        //an open pop-up is destroyed with its scene
        SceneManager.sceneLoaded += (scene, mode) => popUpOpen = false;
    }

    public void SetPopUpCanvas(Transform canvas)
    {
        popUpCanvas = canvas;
    }

    public void ShowPopUp(PopUpType popUpType)
    {
        OpenPopUp(popUpPrefabs[(int)popUpType]);
    }

    public void ShowShopPopUp(ItemType itemType, int itemID, GameObject sourceObject)
    {
        ShopPopUpControl shop = OpenPopUp(shopPopUpPrefab).GetComponent<ShopPopUpControl>();
        shop.SetItemType(itemType);
        shop.SetItemID(itemID);
        shop.SetSourceObject(sourceObject);
        shop.SetItemCoinPrice();
    }

    private GameObject OpenPopUp(GameObject prefab)
    {
        GameObject popUp = Instantiate(prefab);
        popUp.transform.SetParent(popUpCanvas, false);
        popUpOpen = true;

        return popUp;
    }
}
