using UnityEngine;

public class CamSwitcher : MonoBehaviour
{
    //i make this so very stupidly, cant do it on the other cam controller cause its worked soooooooo well 
    public static CamSwitcher instance;

    public Camera mainCam;
    public GameObject shop, bfConsole;
    public Camera shopCam;


    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hands rendering to the shop camera: shop shown, bfConsole hidden, main camera off.
    /// </summary>
    public void SwitchCams()
    {
        shop.SetActive(true);
        bfConsole.SetActive(false);
        mainCam.enabled = false;
        shopCam.enabled = true;
    }

}
