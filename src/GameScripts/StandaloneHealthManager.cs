/*
 * Buffers incoming damage and applies it every half second, capped at damageLimit per tick. When
 * health first reaches zero it sends a Death message to its GameObject, once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class StandaloneHealthManager : MonoBehaviour
	{
		public float MaxHealth;
		public float damageLimit;
		public float health;
		private float damageBuildUp;

		// Use this for initialization
		void OnEnable () 
		{
			// Every enable refills health and restarts the tick loop.
			health = MaxHealth;
			StartCoroutine(DealDamage());
		}

		public void AddDamage(float damage){
			damageBuildUp += damage;
		}

		IEnumerator DealDamage(){

			// Damage over damageLimit in one tick is discarded: with a limit of 5 and 8 buffered,
			// health drops by 5.
			damageBuildUp = Mathf.Clamp(damageBuildUp, 0, damageLimit);
			// Checked before subtracting, so Death is sent only on the tick where health crosses
			// to zero, not on later ticks.
			bool alive = health > 0;
			health -= damageBuildUp;
			damageBuildUp = 0;		
			if(alive && health <= 0){
				SendMessage("Death");
			}
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(DealDamage());
		
		}
		
	}
