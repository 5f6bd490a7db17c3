using UnityEngine;
using UnityEngine.UI;

	public class Treasury : MonoBehaviour
	{
		/// <summary>
		/// Static, so it survives scene loads. Start zeroes it whenever a Treasury starts.
		/// </summary>
		public static int cash = 0;

		public Text cashText;

		// Use this for initialization
		void Start () {
			cash = 0;
		}
		
		// Update is called once per frame
		void Update () {
			cashText.text = cash.ToString() + "$";
		}
	}
