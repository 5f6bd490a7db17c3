/*
 * Singleton that changes the shown weapon image only while shuffle is enabled; otherwise SetHud
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShuffleHud : MonoBehaviour
{
    public static ShuffleHud instance;
    public bool shuffle;

    public Image weaponImage;

    void Awake()
    {
        instance = this;
    }

    public void SetHud(Sprite weaponSprite)
    {
        if (shuffle)
        {
            weaponImage.sprite = weaponSprite;
        }
    }

}
