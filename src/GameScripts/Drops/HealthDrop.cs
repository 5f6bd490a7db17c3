/*
 * Pickup that, on player contact, plays a sound and restores health by the healthPotency upgrade
 * stat, which is read on each enable.
 */
using UnityEngine;

	public class HealthDrop : BaseCollectable
	{
		private float potency;
		public override void AdditionalStartFunctions () {
			potency = StatsHolder.instance.GetUpgradeStat("healthPotency", 1);

		}

		public override void OnPlayerContact () {
			AudioManager.instance.Play("drink");
			GameChanger.instance.sm.RefillHealth(potency);
			Disable();
		}

		public override void OnWallContact () {

		}
	}
