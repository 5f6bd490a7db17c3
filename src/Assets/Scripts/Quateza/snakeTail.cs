/*
 * One body segment of SnakeHead. The head calls TailUpdate each step to snap the segment onto its
 * anchor, and hits on the segment feed the head's damage pool. Its triggers track whether it is
 * inside the battleground and adjust the ship manager's count of close objects.
 */
using UnityEngine;

public class snakeTail : MonoBehaviour
{
    public Transform target;
    public SnakeHead head;
    public float RotationSpeed;
    public bool startOfTail = false;
    public bool endOfTail = false;
    Quaternion _lookRotation;
    Vector3 _direction;
    Vector3 _distance;
    /// <summary>
    /// Set by SnakeHead to the head's or the previous segment's anchor; childReturnPos is what the
    /// next segment snaps to.
    /// </summary>
    public Transform myReturnPos;
    public Transform childReturnPos;
    public SpriteRenderer myRend;
    public Animator myAnim;
    public bool inBattleGrounds;

    public void TailUpdate()
    {
        float angle = Vector3.Angle(transform.up, myReturnPos.position - transform.position);
        // Position snaps exactly, while rotation eases toward the anchor's at head.straightenSpeed
        // per second, so a higher value straightens the body faster.
        transform.position = myReturnPos.position;
        transform.rotation = Quaternion.Slerp(transform.rotation, myReturnPos.rotation, head.straightenSpeed * Time.deltaTime);
    }
    public void ChangeColour(Color color)
    {
        myRend.color = color;
    }
    void CallOnHit(float damage)
    {
        // Segment hits go into the head's damageBuildUp, so they share DealDamage's 2.5-per-tick
        // cap.
        head.damageBuildUp += damage;
        if (head.phase == 1)
        {
            head.SpawnParticles(transform, head.phaseOneColour, 0.3f);
        }
        else
        {
            head.SpawnParticles(transform, head.phaseTwoColour, 0.3f);
        }
    }
    void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            Stun(1f, 1f);
        }
    }
    void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.gameObject.CompareTag("BATTLEGROUND"))
        {
            inBattleGrounds = true;
        }
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            // Enter and exit each change the close-object count, incrementing and decrementing it.
            GameChanger.instance.sm.additionalCloseObjects++;
        }
    }
    void OnTriggerExit2D(Collider2D Other)
    {
        if (Other.gameObject.CompareTag("BATTLEGROUND"))
        {
            inBattleGrounds = false;
        }
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            GameChanger.instance.sm.additionalCloseObjects--;
        }
    }
    public void Stun(float stunLength, float stunDamage)
    {
        // No stun is applied while the ship's active weapon is named "escape".
        if (GameChanger.instance.sm.activeWeapon.name != "escape")
        {
            GameChanger.instance.sm.Stun(gameObject.transform.position, stunLength, 50.0f, stunDamage);
        }
    }
    public void Death()
    {
        Destroy(this.gameObject);
    }
}
