using UnityEngine;

public class WebConnectors : MonoBehaviour //connectors for the sticky web, telling them the two points that should connect together 
{
    public Web myWeb;
    public bool end;
    public SpriteRenderer myRend;

    public float myHealth = 4;

    /// <summary>
    /// Every hit spawns small particles; at zero or below, a bigger burst, and the web is told
    /// which end died so it retracts toward the other one.
    /// </summary>
    void CallOnHit(float damage) //when the end is hit
    {
        myHealth -= damage;
        SpawnParticles(transform, myRend.color, 0.6f);
        if (myHealth <= 0)
        {
            SpawnParticles(transform, myRend.color, 1f);
            if (end)
            {
                myWeb.deathEnd = true;
            }
            myWeb.dead = true; //the web is killed and animates back 

            gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Sets transform.up toward the middle point, the same axis convention Web uses when placing
    /// the connector.
    /// </summary>
    public void UpdateWeb(Vector3 midPos) //whenever the mid point is updated, make sure this arrow is pointing to it 
    {
        Vector3 targDirection = midPos - transform.position;
        transform.up = targDirection;

    }


    public void SpawnParticles(Transform location, Color color, float size)
    {
        GameObject obj = PoolManager.instance.effectPools["explosion"].GetObject(location.position, location.rotation);
        ParticleHelper objVar = obj.GetComponent(typeof(ParticleHelper)) as ParticleHelper;
        objVar.SetColor(color);
        objVar.SetSize(new Vector3(size, size, size));

    }
}
