/*
 * Singleton fuel gauge: UseFuel drains by real time, Recharge refills at one unit per real second
 * while recharge is set, and DrawBar clamps the value and scales this transform to show it.
 */
using UnityEngine;

public class FuelCounter : MonoBehaviour
{
    public static FuelCounter instance;
    public float maxFuel = 1;
    private float fuelCounter;
    public bool recharge;
    public bool usable;

    public BarScaler bs;

    void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        UpdateFuel();   
    }

    void Update()
    {
        if(recharge)
        {
            Recharge();
        }
        DrawBar();
    }

    public bool UseFuel(float amount)
    {
        // Drain is per real second, so an amount of 2 on a full gauge of 1 runs out after 0.5 s.
        fuelCounter -= amount*Time.unscaledDeltaTime;

        if (fuelCounter>0)
        {
            return true;
        } else
        {
            // The -1 empty marker is clamped to 0 by DrawBar.
            fuelCounter = -1;
            return false;
        }
    }

    void Recharge()
    {
        if (fuelCounter < maxFuel)
        {
            fuelCounter += 1 * Time.unscaledDeltaTime;
        } 
    }

    void DrawBar()
    {
        fuelCounter = Mathf.Clamp(fuelCounter, 0, maxFuel);
        if (fuelCounter> 0)
        {
            transform.localScale = new Vector3(fuelCounter/ maxFuel, 1, 1);
        } else
        {
            transform.localScale = new Vector3(1, 0, 1);
        }
    }

    public void UpdateFuel()
    {
        maxFuel = StatsHolder.instance.GetUpgradeStat("fuel",1);
        fuelCounter = maxFuel;
        bs.ScaleBars();
    }
}
