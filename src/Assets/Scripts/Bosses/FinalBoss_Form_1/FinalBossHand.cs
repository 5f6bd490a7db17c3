/*
 * Moves one boss hand each frame: toward the ship when the ship is near the hand's anchor, and
 * back toward the anchor otherwise. When the hand gets close to the ship it grabs.
 */
using UnityEngine;

public class FinalBossHand : MonoBehaviour
{
    public Transform anchorPoint;
    public Animator myAnim;
    public Collider2D myCollider;
    public FinalBoss bossScript;

    private bool grab;
    public bool active;
    public GenericColourChanger colourScript;

    // Update is called once per frame
    void Update()
    {
        if(grab == false )
        {
            if (active)
            {
                // The range is measured from the anchor, not the hand, so a ship 7 units from the
                // anchor is chased even when the hand is farther away.
                float distance = Vector2.Distance(anchorPoint.position, ShipMain.instance.transform.position);

                if (distance < 8)
                {
                    // The speed comes from the boss, so TurnRed and TurnWhite speed up both hands.
                    transform.position = Vector2.MoveTowards(transform.position, ShipMain.instance.transform.position, bossScript.handSpeed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector2.MoveTowards(transform.position, anchorPoint.position, bossScript.handSpeed * Time.deltaTime);
                }

                float distance2 = Vector2.Distance(transform.position, ShipMain.instance.transform.position);

                // grab latches, and movement stops until setBackground clears it.
                if (distance2 < 2)
                {
                    grab = true;
                    myAnim.SetTrigger("grab");
                }
            }

        }
    }

    public void setForeground()
    {
        myCollider.enabled = true;
        colourScript.SetForeground();
    }

    public void setBackground()
    {
        colourScript.SetBackground();
        grab = false;
        myCollider.enabled = false;
    }

}
