/*
 * Moves this object each frame at moveSpd units per second in the local direction named by
 * moveDir.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    public string moveDir;
    public float moveSpd;

    // Update is called once per frame
    void Update()
    { 
        // Only left, right, up and down match; any other string leaves the object still.
        if (moveDir == "left")
        {
            transform.Translate(new Vector3(-moveSpd * Time.deltaTime, 0, 0));
        }
        if (moveDir == "right")
        {
            transform.Translate(new Vector3(moveSpd * Time.deltaTime, 0, 0));
        }
        if (moveDir == "up")
        {
            transform.Translate(new Vector3(0, moveSpd * Time.deltaTime, 0));
        }
        if (moveDir == "down")
        {
            transform.Translate(new Vector3(0, -moveSpd * Time.deltaTime, 0));
        }
    }
}
