/*
 * Boss enemy that waits off screen, chases the player while it is on screen, and charges before
 * teleporting off screen again once out of view. During the chase it randomly triggers a
 * creeper-shaking attack or a tick attack. InflictDamage only buffers damage, and DealDamage
 * applies it every half second and advances the phase. Below half health the boss molts into a red
 * second form. At zero health, phase 3 makes the next teleport start the hand-over to a third-form
 * prefab. The flags molting, shake and ticks pause normal movement until TurnRed, EndShake or
 * EndTicks clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class SpiderQueen : BaseEnemy
	{
		public SpriteRenderer myBod;
		private float attackTimer = 0;
		/// <summary>
		/// Seconds to idle before acting; it starts at 5 and is re-rolled between 0 and 6 on each
		/// teleport.
		/// </summary>
		private float waitTarget = 5;
		private float waitCounter;
		private float chargeCounter;
		/// <summary>
		/// Seconds spent in the slow on-screen chase; after 5 the queen charges, and a teleport
		/// resets it.
		/// </summary>
		private float scareTimer;
		private bool charging = false;
		private bool molting = false;
		private bool shake = false;
		private bool ticks = false;
		public SpriteRenderer[] bodyParts;
		public AudioSource runPlayer;
		public AudioClip runSound;
		public AudioClip chargeSound;
		public AudioClip moltStartSound;
		public AudioClip moltEndSound;
		/// <summary>
		/// Damage received since the last DealDamage tick.
		/// </summary>
		private float damageBuildUp = 0;
		public Color SecondFormColour;
		public Vector2 secondFormSize;
		/// <summary>
		/// 1 normally, 2 after the molt, 3 once health reaches zero.
		/// </summary>
		private int phase = 1;
		public GameObject thirdForm;

		void Start() {
			StartCoroutine(DealDamage());
			GameChanger.instance.overrideMusicSwitcher = true;
			MusicManager.instance.SetTrackVolumes(0.4f, 0, 0, 0.3f);
		}

		public override void IdleMove () {

			if(DeathManager.instance.blackedOut){
				Destroy(gameObject);
			}

			// Molting and shaking freeze all movement until TurnRed finishes or EndShake is
			// called.
			if(molting || shake){ return;}
			// During the tick attack the queen only turns quickly to track the player, until
			// EndTicks clears the flag.
			if(ticks){
				turnRate = 20;
				SetTarget(GameChanger.instance.player.transform.position, 0);
				RotateToTarget();
				return;
			}
			// Waits out waitTarget seconds after each teleport before moving.
			if(waitCounter < waitTarget){
				waitCounter += 1 * Time.deltaTime;
			}else{

				// ShipHit sets grip and TurnRed clears it; while grip is non-zero the queen turns
				// slowly toward the player and runs gripping instead of chasing.
				if(grip == 0){
					PhaseOneBehaviour();
				}else{
					turnRate = 3;
					SetTarget(GameChanger.instance.player.transform.position, 0);
					RotateToTarget();
					myAnim.SetBool("run", false);
					gripping();
				}
			}

		}

		void PhaseOneBehaviour(){

				SetTarget(GameChanger.instance.player.transform.position, 0);
				RotateToTarget();
				myAnim.SetBool("run", charging);
				// isVisible is true while any camera renders the body, so the chase and the charge
				// happen only on screen.
				if(myBod.isVisible){
					//chase
					if(scareTimer < 5){
						CheckAttack();
						SetVelocity(3);
						turnRate = 1;
						scareTimer += 1 * Time.deltaTime;
						return;
					}
					if(charging){
						SetVelocity(18);
						chargeCounter += 1 * Time.deltaTime;
						// For the first 0.5 s of a charge the queen can still steer sharply; after
						// that its heading is locked.
						if(chargeCounter < 0.5f){
							turnRate = 25;
						}else{
							turnRate = 0;
						}

					}else{
						// On the first frame after the chase ends, this plays the charge sound and
						// starts the charge; the charge speed applies from the next frame.
						PlayAudioClip(excitePlayer, chargeSound, 1, Random.Range(0.8f, 1.2f));
						chargeCounter = 0;
						charging = true;
						
					}
					

				}else{
					// A charge that carries the queen off screen ends there and teleports it to a
					// fresh edge; when out of view without charging, it moves at speed 10 to come
					// back into view.
					if(charging){
						SetVelocity(0);
						turnRate = 10;
						charging = false;
						MoveToRandomLocation();
						scareTimer = 0;
					}else{
						SetVelocity(10);
					}

				}

		}

		void MoveToRandomLocation(){
			waitCounter = 0;
			waitTarget = Random.Range(0f, 6f);
			// Phase 3 starts the third-form sequence here, so the switch happens on the first
			// teleport after health reaches zero.
			if(phase == 3){
				StartCoroutine(EnterThirdForm());

			}
			// Integer overload giving 1 to 4, which places the queen 6 units outside the top,
			// right, bottom or left wall, centred on the other axis.
			int pos = Random.Range(1,5);//top right bot left
			if(pos == 1){
				transform.position = new Vector2(0, GameChanger.instance.topWall.position.y + 6f);
			}else if(pos == 2){
				transform.position = new Vector2(GameChanger.instance.rightWall.position.x + 6f, 0);
			}else if(pos == 3){
				transform.position = new Vector2(0, GameChanger.instance.botWall.position.y - 6f);
			}else if(pos == 4){
				transform.position = new Vector2(GameChanger.instance.leftWall.position.x - 6f, 0);
			}

		}
		/// <summary>
		/// Footstep sound, skipped while the body is off screen.
		/// </summary>
		public void Step(){
			if(myBod.isVisible){
				PlayAudioClip(runPlayer, runSound, 0.4f, Random.Range(0.5f, 2f));
			}
		}
		public void EndShake(){
			shake = false;
		}
		public void EndTicks(){
			ticks = false;
		}

		public IEnumerator ShakeSpawn(){
			int spiders;
			// Four creepers in phase 1 and six after that, each launched at speed 30 in a random
			// direction, 0.05 s apart.
			if(phase == 1){
				spiders = 4;
			}else{
				spiders = 6;
			}
			for(int i = 0; i < spiders; i ++){
				float zRot = Random.Range(0, 360);
				GameObject obj = PoolManager.instance.enemyPools["creeper"].GetObject(transform.position, Quaternion.Euler(new Vector3(0,0, zRot)));
				BaseEnemy bs = obj.GetComponent<BaseEnemy>();
				bs.SetVelocity(30);
				yield return new WaitForSeconds(0.05f);	
			}
		}

		public void SpawnTick(){
			GameObject obj = PoolManager.instance.enemyPools["tick"].GetObject(transform.position, transform.rotation);
			BaseEnemy bs = obj.GetComponent<BaseEnemy>();
			// The spawned tick gets 0.5 s of innactiveTime and is fired at speed 40 along the
			// queen's facing.
			bs.innactiveTime = 0.5f;
			bs.SetVelocity(40);
		}

		public void CheckAttack(){
			attackTimer += 1 * Time.deltaTime;
			// Rolls once per accumulated second of the slow chase.
			if(attackTimer > 1){
				attackTimer = 0;
				int randAttack;
				// Phase 1 rolls 0 to 74, so only shake can occur (51 to 74); later phases roll 0
				// to 99, which adds ticks on 75 to 99; 0 to 50 does nothing.
				if(phase == 1){
					randAttack = Random.Range(0, 75);
				}else{
					randAttack = Random.Range(0, 100);
				}
				if(randAttack > 50 && randAttack < 75){
					shake = true;
					myAnim.SetTrigger("shake");
				}else if(randAttack >= 75){
					ticks = true;
					myAnim.SetTrigger("ticks");
				
				}
			}
		}

		public IEnumerator TurnRed(){
			molting = true;
			// Clearing grip releases the player, so IdleMove goes back to the chase once molting
			// ends.
			grip = 0;
			SetVelocity(0);
			myAnim.SetTrigger("red");
			PlayAudioClip(excitePlayer, moltStartSound, 1, 1);
			// The 2.5 s wait lets the red animation play before every body part is recoloured and
			// the second-form size is applied.
			yield return new WaitForSeconds(2.5f);
			foreach(SpriteRenderer s in bodyParts){
				s.color = SecondFormColour;
				SpawnParticles(s.transform, SecondFormColour, 0.5f);
			}
			SpawnHealth();
			SpawnHealth();
			PlayAudioClip(excitePlayer, moltEndSound, 1, 1);
			CamShake.instance.StartShake(1, 0.3f);
			TimeManager.instance.StartFreezeFrame(0.1f);
			transform.localScale = secondFormSize;
			MusicManager.instance.metalTrackFade = 10;
			MusicManager.instance.SetTrackVolumes(0, 0, 1, 0.2f);
			yield return new WaitForSeconds(0.5f);
			// Clearing shake and ticks drops any attack triggered before the molt, so IdleMove
			// cannot stay blocked waiting for EndShake or EndTicks.
			molting = false;
			shake = false;
			ticks = false;

		}
		IEnumerator EnterThirdForm(){
			
			// molting is never cleared here, so the queen stays frozen through the 5 s wait until
			// it replaces itself with thirdForm at the origin.
			molting = true;
			MusicManager.instance.metalTrackFade = 0.2f;
			MusicManager.instance.SetTrackVolumes(0,0,0,0);
			// Sets battle bounds of 42 by 24 and camera size 12 for the third form.
			GameChanger.instance.SetBattleBounds(6*7,6*4);
			CamController.instance.defaultCamSize = 12;
			GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
			yield return new WaitForSeconds(5);
			Instantiate(thirdForm, Vector2.zero, Quaternion.Euler(Vector2.zero));
			Destroy(gameObject);
			
		}
		public override void InflictDamage (float damage, float force, float timeStop, Vector2 bullet)
		{
			TimeManager.instance.StartFreezeFrame(timeStop);
			GameChanger.instance.camShaker.StartShake(0.2f, 0.2f);
			SpawnParticles(transform, bodyParts[1].color, 0.6f);
			// Health is not lowered here; DealDamage applies the buffered total on its next tick.
			damageBuildUp += damage;
		}

		IEnumerator DealDamage(){
			
			// Caps damage at 2.5 per half-second tick and discards the excess: 4 damage within one
			// tick lowers health by 2.5, and the rest is lost.
			damageBuildUp = Mathf.Clamp(damageBuildUp, 0, 2.5f);
			health -= damageBuildUp;
			damageBuildUp = 0;		
			// The molt fires once, when health first drops below half while in phase 1.
			if(health < maxHealth/2 && phase == 1){
				StartCoroutine(TurnRed());
				phase = 2;
			}
			
			// Reaching zero does not destroy the queen; it drops two health pickups and sets phase
			// 3, which the next teleport acts on.
			if(health <= 0 && phase != 3){
				SpawnHealth();
				SpawnHealth();
				phase = 3;
			}
			yield return new WaitForSeconds(0.5f);
			// Starts a new instance of itself every 0.5 s, so the loop runs for the queen's whole
			// lifetime.
			StartCoroutine(DealDamage());
			
		}

		public override void ShipHit(){
			// Registers this object as the ship's grip source and sets grip to gripStrength, which
			// IdleMove reads.
			GameChanger.instance.sm.setGrip(gameObject);
			touching = true;
			grip = gripStrength;
		}

		/// <summary>
		/// Takes a health pickup from the pool at a random angle; BaseCollectable then launches it
		/// along that facing.
		/// </summary>
		public void SpawnHealth(){
			float z = Random.Range(0, 360);
			PoolManager.instance.pools["health"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, z)));
		}
	}
