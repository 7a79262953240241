using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the shop panel and its buttons, and has no behaviour.
/// </summary>
public class ShopPanelManager : MonoBehaviour {

    public GameObject ShopPanel;
    public Button UnlockAllBtn, NoAdsBtn, CloseBtn;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
