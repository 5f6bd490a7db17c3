using UnityEngine;

public class PupilScript : MonoBehaviour
{
    public float maxRadius;
    public Transform center;

    void Start()
    {

    }

    void Update()
    {
        float distance = Vector2.Distance(transform.position, ShipMain.instance.transform.position);
        Vector2 targ = Vector2.Lerp(transform.position, ShipMain.instance.transform.position, 3 * Time.deltaTime);
        Vector2 dir = (Vector2)center.position;
        Vector2 dif = targ - dir;
        dif.Normalize();

        float limit = Mathf.Clamp(distance * 0.1f, 0, maxRadius);

        transform.position = dir + dif * limit;
    }
}
