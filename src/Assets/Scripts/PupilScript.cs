/*
 * Keeps a pupil offset from its eye centre toward the ship, by a tenth of the distance, capped at
 * maxRadius. For example, 20 units away gives an offset of 2, or maxRadius if that is smaller.
 */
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
        // The direction comes from a point eased from the pupil's current position toward the
        // ship, so the pupil turns smoothly while the offset length follows the distance directly.
        Vector2 targ = Vector2.Lerp(transform.position, ShipMain.instance.transform.position, 3 * Time.deltaTime);
        Vector2 centerPos = center.position;
        Vector2 dif = targ - centerPos;
        dif.Normalize();

        float limit = Mathf.Clamp(distance * 0.1f, 0, maxRadius);

        transform.position = centerPos + dif * limit;
    }
}
