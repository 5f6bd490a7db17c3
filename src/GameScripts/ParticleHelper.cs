/*
 * Pooled particle effect that deactivates itself lifespan seconds after each enable. Callers can
 * recolour all of its systems or rescale it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	public class ParticleHelper : MonoBehaviour
	{
		public float lifespan;
		public ParticleSystem[] particles;
		
		void OnEnable () {
			StartCoroutine(DeathTimer());
		}
		void OnDisable(){
			// Stopping the timer on disable means each enable runs a single fresh countdown.
			StopAllCoroutines();
		}
		public void SetColor(Color color){
			foreach(ParticleSystem p in particles){
				// main returns a module struct whose setters write through to the particle system,
				// so it needs no reassignment.
				var part = p.main;
				part.startColor = new ParticleSystem.MinMaxGradient(color);
			}

		}
		public void SetSize(Vector3 size){
			transform.localScale = size;
		}
		public IEnumerator DeathTimer(){
			yield return new WaitForSeconds(lifespan);
			gameObject.SetActive(false);
		}
		public void Disable(){
			gameObject.SetActive(false);
		}
	}
