/*
 * Base behaviour for pooled pickups. On enable it launches itself along its up axis at a random
 * speed, caches the player, sizes its magnet trigger from the magnet upgrade, starts a lifetime
 * countdown and then calls the AdditionalStartFunctions hook. While anything stays inside the
 * magnet trigger, it shows its sprite and homes on the player. Touching the player or a wall runs
 * the matching hook and deactivates the pickup, and so does the countdown running out. Subclasses
 * add behaviour only through the three virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class BaseCollectable : MonoBehaviour
	{
	    public Rigidbody2D myRB;
		public GameObject ship;
		public CircleCollider2D magnet;

		public float magnetSize;
		public float lifeTime;
		public float pushForce;
		public SpriteRenderer mySR;

		// Use this for initialization
		void OnEnable () {
			// Integer overload of Random.Range, so the launch speed is a whole number from 1 to
			// 49.
			pushForce = Random.Range(1,50);
			myRB.velocity = transform.up * pushForce;
			ship = GameChanger.instance.player;
			// The radius is set again on every enable, so a change to the magnet upgrade reaches
			// pooled pickups the next time they are reused.
			magnet.radius = StatsHolder.instance.GetUpgradeStat("magnet", 1);
			StartCoroutine(deathCount());
			AdditionalStartFunctions();
		}

		private void OnCollisionEnter2D(Collision2D Other) {

			if (Other.gameObject.CompareTag("PLAYER")) {
				OnPlayerContact();
				Disable();
			}else if(Other.gameObject.CompareTag("WALL")){
				OnWallContact();
				Disable();
			}
		}

		private void OnTriggerStay2D(Collider2D Other) {
			
			// Turns the sprite back on in case the blinking countdown had hidden it.
			mySR.enabled = true;
			var targetDir = new Vector2(ship.transform.position.x - transform.position.x,ship.transform.position.y - transform.position.y);
			transform.right = targetDir;			
			
			// Moves 10 units per second along local right, which the line above pointed at the
			// ship.
			transform.Translate(new Vector3(10 * Time.deltaTime,0,0));
		}

		public IEnumerator deathCount(){
			yield return new WaitForSeconds(lifeTime);
			// After lifeTime seconds the sprite blinks ten times, 0.1 s off and 0.1 s on, which
			// gives a 2 s warning before the pickup vanishes.
			for (int i = 0;i < 10;i++){
				mySR.enabled = false;
				yield return new WaitForSeconds(0.1f);
				mySR.enabled = true;
				yield return new WaitForSeconds(0.1f);
			}
			Disable();
		}

		public void Disable(){
			gameObject.SetActive(false);
			// Ends the lifetime countdown; OnEnable starts a fresh one when the pooled object is
			// reused.
			StopAllCoroutines();
		}

		public virtual void OnPlayerContact(){

		}

		public virtual void OnWallContact(){

		}

		public virtual void AdditionalStartFunctions(){

		}
		

	}
