/*
 * Places a mace head at the end of its chain. The chain sprite is chosen by link count, and the
 * head is set that sprite's world length from the bolt along the bolt's down direction. This is
 * recomputed every frame, so the head follows the rotating bolt.
 */
using UnityEngine;

public class MaceSetup : MonoBehaviour
{
    [Header("Mace Components")]
    public Transform bolt;
    public Transform chain;
    public Transform head;
    public SpriteRenderer chainRend;
    public Sprite[] chainImages;
    public MaceEnemy script;

    [Header("Mace Properties")]
    [Range(0, 30)]
    public int chainLinks;
    public float maceSpeed;
    public bool clockwise;

    /// <summary>
    /// Copies speed and direction into the MaceEnemy and places the head at once, before the next
    /// Update.
    /// </summary>
    public void SetUp(int length, float speed, bool clockwise)
    {
        script.speed = speed;
        chainLinks = length;
        script.clockwise = clockwise;
        AttachMace();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void AttachMace()
    {
        // chainLinks indexes chainImages directly, so the array needs chainLinks + 1 entries.
        chainRend.sprite = chainImages[chainLinks];

        Vector3 dir = -bolt.transform.up;
        // Sprite height in local units times the chain's world scale gives the world length. For
        // example, a 2-unit sprite at scale 0.5 puts the head 1 unit from the bolt.
        float offset = chainRend.sprite.bounds.size.y * chain.lossyScale.y;

        head.position = bolt.position + dir * offset;
    }

    private void Update()
    {
        AttachMace();
    }
}
