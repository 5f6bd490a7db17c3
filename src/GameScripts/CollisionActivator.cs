/*
 * Each time the object is enabled, shakes the camera and activates the linked object col.
 */
using UnityEngine;

	public class CollisionActivator : MonoBehaviour
	{
		public GameObject col;
		// Use this for initialization
		void OnEnable () 
		{
			CamShake.instance.StartShake(0.5f, 0.5f);
			col.SetActive(true);
		}
	}
