/*
 * Stretches a two-point line between start and end every frame; once dead is set, the first point
 * instead eases toward end, pulling the string in until OnEnable resets it.
 */
using UnityEngine;

public class MarionetStringScript : MonoBehaviour
{
    public LineRenderer myLine;
    public Transform start;
    public Transform end;

    public bool dead;

    private void OnEnable()
    {
        dead = false;
        myLine.SetPosition(0, start.position);
        myLine.SetPosition(1, end.position);
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            myLine.SetPosition(0, start.position);
            myLine.SetPosition(1, end.position);
        }
        else
        {
            // Closes 5 × deltaTime of the remaining gap each frame, about 8% per frame at 60 fps.
            Vector2 midPoint = Vector2.Lerp(myLine.GetPosition(0), end.position, 5f * Time.deltaTime);
            myLine.SetPosition(0, midPoint);
            myLine.SetPosition(1, end.position);
        }
    }
}
