using UnityEngine;

public class StunEnemy : BaseEnemy
{
    //this class marks enemies that will inflict a stun debuff on the player
    [Header("Stun")]
    public float stunLength;
    public float stunDamage;

    /// <summary>
    /// Passes stunLength and stunDamage on to the base Stun call whenever this enemy hits the ship.
    /// </summary>
    public override void ShipHit() //when this hits the ship  
    {
        Stun(stunLength, stunDamage, 30);//stops player and inflicts stun
    }
}
