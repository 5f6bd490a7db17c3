using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Web : MonoBehaviour
{
    //script for handling the web when it spawns and when the player gets attached
    public LineRenderer web; //the sticky string
    bool sticky;
    /// <summary>
    /// setup starts true so Update leaves the web alone until Setup has finished growing it.
    /// </summary>
    bool setup = true;
    BoxCollider2D col;

    public Vector2 startPos, endPos, midPoint, gripPoint; //the coordinates for both ends of the string and its middle 

    public WebConnectors startConnect, endConnect; //the objects that both ends of the web are attached to 

    public bool dead;
    public bool deathEnd;

    public void StartSetup(Vector2 start, Vector3 end) //set the string going, start point should be the one spitting it out 
    {

        StartCoroutine(Setup(start, end));
    }

    /// <summary>
    /// Grows the web from start toward end; the collider is only added once the tip arrives, so the
    /// web cannot grab the ship while still shooting out.
    /// </summary>
    IEnumerator Setup(Vector2 start, Vector3 end)
    {
        startPos = start;
        endPos = end;
        web.SetPosition(0, startPos);
        web.SetPosition(1, startPos);
        web.SetPosition(2, startPos);

        while (setup)
        {
            // Lerp by 5 * deltaTime closes a fixed fraction of the remaining gap, so the tip slows
            // near the end; at 60 fps each frame closes about 8%.
            Vector2 newPos = Vector2.Lerp(web.GetPosition(2), endPos, 5 * Time.deltaTime);
            web.SetPosition(1, newPos);
            web.SetPosition(2, newPos);

            // Point 1 snaps to endPos and the loop ends without yielding, so the collider is built
            // in this same frame.
            if (Vector2.Distance(web.GetPosition(2), endPos) < 0.2f)
            {
                web.SetPosition(1, endPos);
                setup = false;
            }
            else
                yield return null;
        }

        addColliderToLine();

    }

    public void Update()
    {
        if (dead) //if one of the ends are dead 
        {
            col.enabled = false;
            // Clearing sticky makes sure extraGrip is decremented only once for the increment made
            // when the web caught the ship.
            if (sticky) //let go of the ship 
            {
                ShipMain.instance.extraGrip--;
                sticky = false;
            }

            // deathEnd means the end connector died, so the far end retracts toward startPos;
            // otherwise point 0 retracts toward endPos.
            if (deathEnd)
            {
                Vector2 newPos = Vector2.Lerp(web.GetPosition(2), startPos, 5 * Time.deltaTime);
                web.SetPosition(1, newPos);
                web.SetPosition(2, newPos);
            }
            else
            {
                Vector2 newPos = Vector2.Lerp(web.GetPosition(0), endPos, 5 * Time.deltaTime);
                web.SetPosition(0, newPos);
                web.SetPosition(1, newPos);
            }

            if (Vector2.Distance(web.GetPosition(2), web.GetPosition(0)) < 0.2f)
            {
                gameObject.SetActive(false);
            }

        }
        else
        {
            if (!setup) //when ready to go 
            {


                if (sticky)
                {
                    AudioManager.instance.StopPlaying("screaming");
                    web.SetPosition(1, ShipMain.instance.transform.position); //keeps one side sticky to ship 
                    float stickyDistance = Vector2.Distance(ShipMain.instance.transform.position, gripPoint);

                    // The ship breaks free once it is more than 4 units from where it was caught;
                    // the collider is re-enabled so the web can catch it again.
                    if (stickyDistance > 4)
                    {
                        ShipMain.instance.extraGrip--;
                        sticky = false;
                        col.enabled = true;
                        TimeManager.instance.StartFreezeFrame(0.2f);
                    }


                }

                else
                {
                    // Eases the slack middle back to the straight-line midpoint; Lerp clamps t to
                    // 1, so when deltaTime is over 0.025 this snaps at once.
                    Vector2 newPos = Vector2.Lerp(web.GetPosition(1), midPoint, 40 * Time.deltaTime); //set to midpoint of line 
                    web.SetPosition(1, newPos);
                }

                // Both connectors turn to face the middle point, whether it is stuck to the ship
                // or resting at the midpoint.
                startConnect.UpdateWeb(web.GetPosition(1));
                endConnect.UpdateWeb(web.GetPosition(1));
            }

        }

    }


    void addColliderToLine() //after set up, give it a col to hit ship 
    {
        col = gameObject.AddComponent<BoxCollider2D>(); //collider for impact 
                                                        //initialise box variables
        float lineLength = Vector2.Distance(startPos, endPos); // length always same
        col.size = new Vector2(lineLength, 0.1f); // width always same
        midPoint = (startPos + endPos) / 2;
        col.transform.position = midPoint; // setting position of collider object
                                           // Calculate angle for box to be at the correct angle
        col.offset = Vector2.zero; //here because otherwise the position of the collision trigger is messed up 

        // Slope as |dy|/|dx| with its sign restored below, then Atan turns it into -90..90
        // degrees. Example: start (0,0), end (2,2) gives 1, so 45 degrees. A vertical web makes dx
        // zero, and the float division gives infinity, so 90.
        float angle = (Mathf.Abs(startPos.y - endPos.y) / Mathf.Abs(startPos.x - endPos.x));
        // The slope is negative when one end lies up and to the left of the other.
        if ((startPos.y < endPos.y && startPos.x > endPos.x) || (endPos.y < startPos.y && endPos.x > startPos.x))
        {
            angle *= -1;
        }
        angle = Mathf.Rad2Deg * Mathf.Atan(angle);
        col.transform.Rotate(0, 0, angle);

        //---END ENDS
        Vector2 dir = startPos - endPos;
        // Adding 90 to the angle of dir turns the connector's up axis toward the other end, the
        // same axis UpdateWeb aims at the middle point.
        float angleStart = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90;
        startConnect.gameObject.SetActive(true);
        startConnect.transform.position = startPos;
        startConnect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleStart));

        Vector2 dir2 = endPos - startPos;
        float angleEnd = Mathf.Atan2(dir2.y, dir2.x) * Mathf.Rad2Deg + 90;
        endConnect.gameObject.SetActive(true);
        endConnect.transform.position = endPos;
        endConnect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angleEnd));

    }

    /// <summary>
    /// gripPoint stores where the ship was caught for the 4-unit break test, extraGrip counts the
    /// webs holding it, and the collider is turned off so one web cannot grab twice.
    /// </summary>
    void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))  //if it hits player 
        {
            sticky = true;
            gripPoint = ShipMain.instance.transform.position;
            ShipMain.instance.setGrip(gameObject); //stick it to the player 
            ShipMain.instance.extraGrip++;
            col.enabled = false;


        }

    }
}
