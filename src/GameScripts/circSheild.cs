/*
 * Bullet-absorbing shield with up to 5 hit points. Its opacity follows its health, and its
 * collider turns off while health is below 1.
 */
using UnityEngine;

	public class circSheild : MonoBehaviour
	{
		
		private float health = 5f;
		private float healthCounter;
		private float opacity;

		// Update is called once per frame
		void Update () {
			// Regains 1 point per frame once the delay set by the last hit has passed; after one
			// hit from full health, it is back to 5 about 0.5 s later.
			if(Time.time > healthCounter && health < 5){
				health += 1f;
			}
			if(health < 1){
				healthCounter = Time.time + 3;
				gameObject.GetComponent<Collider2D>().enabled = false;
				
			}else{
				gameObject.GetComponent<Collider2D>().enabled = true;
			}
			
			// Opacity is health divided by 5: 5 points is fully opaque, 3 points is 0.6.
			opacity = health/5;
			GetComponent<SpriteRenderer>().color = new Color(0.6f,0f,1f,opacity);
		}
		private void OnTriggerEnter2D(Collider2D Other) {
			if(Other.gameObject.CompareTag("BULLET") && health > 0f){
				healthCounter = Time.time + 0.5f;
				health -= 1f;
			}
		}
		
	}
