/*
 * Boss driven by a state enum and animator triggers. While idle it walks toward the player and
 * checks, in order, for a timed saw spawn, a punch when close and a ranged attack when far. Each
 * of these sets a non-idle state that only SetIdle resets. Health is copied from a
 * StandaloneHealthManager on each IdleMove. At 60% health the boss morphs into a second form with
 * shorter timers, faster movement, triple shots, more saws and a whirl attack. Death sets the dead
 * state, and EngineDeath scatters health, 100 coins and a third-form prefab before destroying the
 * boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class TheEngine : BaseEnemy
	{
		/// <summary>
		/// 1 until CheckHealth starts the morph, then 2.
		/// </summary>
		private int form = 1;

		public enum bossState
		{
		  idle,
		  punching,
		  shooting,
		  whirling,
		  morphing,
		  spawning,
		  dead
		}

		/// <summary>
		/// Nothing in this class returns the state to idle except SetIdle.
		/// </summary>
		bossState state;

		private int idleSpeed = 4;
		/// <summary>
		/// Seconds between ranged attacks while far and idle: 4, or 1 after TurnRed.
		/// </summary>
		private int rangedAttackTimer = 4;
		/// <summary>
		/// Seconds of idle between saw spawns: 8, or 4 after TurnRed.
		/// </summary>
		private int spawnTimer = 8;

		private bool whirling;

		/// <summary>
		/// Speed during a whirl; it grows by 25 per second and EndWhirl resets it.
		/// </summary>
		private float whirlSpeed;
		private float shootCounter;
		private float spawnCounter;

		public Transform leftGun;
		public Transform rightGun;
		

		public StandaloneHealthManager shm;

		public SpriteRenderer[] rends;
		public Color secondFormColor;

		[Header("Fire")]
		public Transform SpawnPoint;
		public GameObject pinkFlame;
    	public GameObject redFlame;

		[Header("AudioClips")]
		public AudioClip motor;
		public AudioClip gunNoise;

		[Header("prefabs")]
		public GameObject deathBurst;
		public GameObject thirdForm;

		public Damager[] damagers;

		void Awake(){
			// Sets the camera's default size to 10, zooms to it and points the camera at the boss.
			CamController.instance.defaultCamSize = 10;
			GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
			CamController.instance.SetTarget(this.gameObject, 10);
		}

		public override void IdleMove () {
			CheckHealth();
			// Tracks the player in every state except morphing.
			if(state != bossState.morphing){
				SetTarget(ShipMain.instance.transform.position, 0);
				RotateToTarget();
				
			}
			if(state == bossState.idle){
				SetVelocity(idleSpeed);
				// CheckSpawn runs first; if it fires, the state is no longer idle, so the punch
				// and shooting checks after it do nothing on this call.
				CheckSpawn();
				CheckPunch();
				CheckShooting();
			}
			
			// Whirl acceleration runs in any state: speed 25 after 1 s, 50 after 2 s.
			if(whirling){
				whirlSpeed += 25 * Time.deltaTime;
				SetVelocity(whirlSpeed);
			}

		}

		public void SetTurnRate(float newRate){
			turnRate = newRate;
		}

		public void CheckSpawn(){
			spawnCounter += 1 * Time.deltaTime;
			if(spawnCounter > spawnTimer){
				spawnCounter = 0;
				state = bossState.spawning;
				myAnim.SetTrigger("spawn");
			}
		}

		public void CheckHealth(){
			// Damage lands on shm; this field only mirrors it.
			health = shm.health;
			// With MaxHealth 100, the morph starts at 60 or below, and only once, because form
			// becomes 2.
			if(health <= shm.MaxHealth*0.6f && form == 1){
				form = 2;
				myAnim.SetTrigger("morph");
				state = bossState.morphing;
			}
		}
		/// <summary>
		/// Second-form setup: two health drops, a recolour, red hit particles on every damager, the
		/// red flame, shorter spawn and ranged timers, and a faster idle speed.
		/// </summary>
		public void TurnRed(){
			SpawnHealth();
			SpawnHealth();
			CamShake.instance.StartShake(0.5f, 0.3f);
			foreach(SpriteRenderer s in rends){
				s.color = secondFormColor;
			}
			foreach(Damager d in damagers){
				d.vitalParticles = "red-hit";
			}
			pinkFlame.SetActive(false);
            redFlame.SetActive(true);
			spawnTimer = 4;
			rangedAttackTimer = 1;
			idleSpeed = 10;
		}

		public void CheckPunch(){
			// distanceFromPlayer is compared with 64 here and in CheckShooting, so at exactly 64
			// neither a punch nor a shot is chosen.
			if(distanceFromPlayer < 8*8 && state == bossState.idle){
				turnRate = 5;
				// The boss punches with the side whose axis, -right or right, makes the smaller
				// angle with the direction to the player.
				float leftDist = Vector3.Angle(-transform.right, GameChanger.instance.player.transform.position - transform.position);	
				float rightDist = Vector3.Angle(transform.right, GameChanger.instance.player.transform.position - transform.position);	
				if(leftDist < rightDist){
					myAnim.SetTrigger("Lpunch");
					state = bossState.punching;
				}else{
					myAnim.SetTrigger("Rpunch");
					state = bossState.punching;
				}
			}
		}

		public void CheckShooting(){
			if(distanceFromPlayer > 8*8 && state == bossState.idle){
				// Counts only while far and idle, so closing in pauses the ranged timer.
				shootCounter += 1 * Time.deltaTime;

				if(shootCounter > rangedAttackTimer){
					shootCounter = 0;
					int randShoot = 1;
					if(form == 2){
						// Integer overload giving 1 or 2, so whirling can happen only in the
						// second form.
						randShoot = Random.Range(1,3);
					}

					if(randShoot == 1){
						myAnim.SetTrigger("shoot");
						turnRate = 3;
						state = bossState.shooting;
					}else if(randShoot == 2){
						myAnim.SetTrigger("whirl");
						state = bossState.whirling;
					}
				}
			}

		}
		
		public void SetIdle(){
			turnRate = 1;
			state = bossState.idle;
		}

		public void ShootLeft(){
			// Each shot gives a small backward recoil.
			SetVelocity(-5);
			PlayAudioClip(excitePlayer, gunNoise, 0.4f, Random.Range(0.8f, 1.2f));
			// The second form fires a spread: one shot straight ahead and one 10 degrees to either
			// side.
			if(form == 2){
				//spawns 3 bullets
				PoolManager.instance.GetProjectile(leftGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z)),20,3,5,1, myRend.color);
				PoolManager.instance.GetProjectile(leftGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z - 10)),20,3,5,1, myRend.color);
				PoolManager.instance.GetProjectile(leftGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z + 10)),20,3,5,1, myRend.color);
			}else{
				PoolManager.instance.GetProjectile(leftGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z)),20,3,5,1, myRend.color);
			}
		}
		
		public void ShootRight(){
			PlayAudioClip(excitePlayer, gunNoise, 0.4f, Random.Range(0.8f, 1.2f));
			SetVelocity(-5);
			if(form == 2){
				PoolManager.instance.GetProjectile(rightGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z)),20,3,5,1, myRend.color);
				PoolManager.instance.GetProjectile(rightGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z - 10)),20,3,5,1, myRend.color);
				PoolManager.instance.GetProjectile(rightGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z + 10)),20,3,5,1, myRend.color);
			}else{
				PoolManager.instance.GetProjectile(rightGun.position, Quaternion.Euler(new Vector3(0,0,transform.localEulerAngles.z)),20,3,5,1, myRend.color);
			}

		}

		public void StartSpawnSaws(){

			StartCoroutine(SpawnSaws());
		}
		/// <summary>
		/// Two saws in form 1 and four in form 2, from SpawnPoint, 0.1 s apart, each at a random
		/// speed from 10 to 70.
		/// </summary>
		public IEnumerator SpawnSaws(){
			int sawsToSpawn;
			if(form == 1){
				sawsToSpawn = 2;
			}else{
				sawsToSpawn = 4;
			}
			
			for(int i = 0; i < sawsToSpawn; i ++){
				GameObject obj = PoolManager.instance.enemyPools["saw"].GetObject(SpawnPoint.position, SpawnPoint.rotation);
				BaseEnemy bs = obj.GetComponent<BaseEnemy>();
				bs.SetVelocity(Random.Range(10f, 70f));
				yield return new WaitForSeconds(0.1f);	
			}
		}
		public void MotorSound(float pitch){
			PlayAudioClip(excitePlayer, motor, 0.6f, pitch);
		}
		public void StartWhirl(){
			whirling = true;
			turnRate = 2;
		}
		public void EndWhirl(){
			// Resetting whirlSpeed makes the next whirl accelerate from zero.
			whirling = false;
			whirlSpeed = 0;
		}
		/// <summary>
		/// Matches the Death message that StandaloneHealthManager sends when its health first
		/// reaches zero.
		/// </summary>
		public void Death(){
			myAnim.SetTrigger("death");
			state = bossState.dead;
		}

		public void EngineDeath(){
			// Two health drops, a burst effect, the third form at the boss's pose, a camera shake
			// and 100 pooled coins.
			SpawnHealth();
			SpawnHealth();
			Instantiate(deathBurst, transform.position, transform.rotation);
			Instantiate(thirdForm, transform.position, transform.rotation);
			CamShake.instance.StartShake(1, 0.3f);
			for(int i = 0;i < 100;i++){
				float randomZ = Random.Range(0, 360);
				GameObject newCoin = PoolManager.instance.pools["coins"].GetObject(transform.position, Quaternion.Euler(new Vector3(0,0,randomZ)));
				Rigidbody2D coinRB = newCoin.GetComponent<Rigidbody2D>();
				// Integer overload: each coin flies out along its random up direction at a speed
				// from 0 to 149.
				coinRB.velocity = newCoin.transform.up * Random.Range(0, 150);
			}

			Destroy(gameObject);
		}

		public void SpawnHealth(){
			float z = Random.Range(0, 360);
			PoolManager.instance.pools["health"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, z)));
		}
	}
