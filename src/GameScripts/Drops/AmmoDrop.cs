/*
 * Pickup that, on player contact, plays a sound and refills weapons by the ammoPotency upgrade
 * stat, which is read on each enable.
 */
using UnityEngine;

	public class AmmoDrop : BaseCollectable
	{
		private float refill;
		
		public override void AdditionalStartFunctions () {
			refill = StatsHolder.instance.GetUpgradeStat("ammoPotency", 1);

		}

		public override void OnPlayerContact () 
		{
			AudioManager.instance.Play("cock");
			GameChanger.instance.sm.RefillWeapons(refill);
			Disable();
		}

		public override void OnWallContact () 
		{
		}
	}
