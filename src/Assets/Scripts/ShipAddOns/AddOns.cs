/*
 * Singleton holding references to the ship add-on objects so other scripts can reach them through
 * instance.
 */
using UnityEngine;

public class AddOns : MonoBehaviour
{
    public static AddOns instance;

    public GameObject sniperSight;
    public GameObject flameThrower;
    public GameObject grenadeLauncher;
    public GameObject claymore;
    public GameObject kamikaze;

    private void Awake()
    {
        instance = this;
    }
}
