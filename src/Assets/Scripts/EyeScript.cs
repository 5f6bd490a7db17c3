/*
 * Drives one eye sprite. BaseEnemy shows or hides its renderer, sets animator bools and colour,
 * and turns it toward a rotation; eyes marked as blinkers also loop a blink at random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EyeScript : MonoBehaviour
{
    public Animator myEyeAnim;
    public SpriteRenderer myRend;
    public bool isBlinker;
    public bool isFollower;
    public float blinkLength;
    public float minBlinkTime;
    public float maxBlinkTime;
    public float lookRate;



    public void Start() {
        if (isBlinker)
        {
            StartCoroutine(BlinkRoutine());
        }
    }

    public void Deactivate()
    {
        myRend.enabled = false;
    }

    public void Activate()
    {
        myRend.enabled = true;
    }

    public void SetAnim(string parameter, bool transistionTo)
    {
        myEyeAnim.SetBool(parameter, transistionTo);
    }

    public void SetColour(Color colour)
    {
        myRend.color = colour;
    }

    public void RotateToTarget(Quaternion targetAngle)
    {
        // Eases at lookRate, independently of the body's turnRate.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetAngle, Time.deltaTime * lookRate);
    }

    /// <summary>
    /// Waits a random time between minBlinkTime and maxBlinkTime, fires blinkStart, holds for
    /// blinkLength, fires blinkEnd, then starts a new copy of itself. The chain begins only from
    /// Start.
    /// </summary>
    public IEnumerator BlinkRoutine()
    {
        yield return new WaitForSeconds(Random.Range(minBlinkTime,maxBlinkTime));
        myEyeAnim.SetTrigger("blinkStart");
        yield return new WaitForSeconds(blinkLength);
        myEyeAnim.SetTrigger("blinkEnd");

        StartCoroutine(BlinkRoutine());
    }
}
