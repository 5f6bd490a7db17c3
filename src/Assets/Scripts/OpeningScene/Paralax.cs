/*
 * Parallax layer placed at the camera position times a factor.
 */
using UnityEngine;

public class Paralax : MonoBehaviour
{
    public float distance;

    private Vector2 newPos;

    private void Start()
    {
        // A distance of 5 becomes -0.5, so a camera at x 10 puts the layer at x -5.
        distance = distance / 10;
        distance = distance *= -1;
    }

    // Update is called once per frame
    void Update()
    {
        newPos = new Vector2(CamController.instance.transform.position.x*distance, CamController.instance.transform.position.y*distance);
        transform.position = newPos;
    }
}
