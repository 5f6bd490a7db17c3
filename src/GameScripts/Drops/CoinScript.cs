/*
 * Coin pickup that resets to a penny on each enable. Luck rolls may then upgrade it to a nickel
 * and, from there, to a dime, and each tier sets its own scale, colour and value. On touching the
 * player it adds its value to banked souls and to money, and also to the score bar when one
 * exists.
 */
using UnityEngine;

	public class CoinScript : BaseCollectable
	{
		private float luck;
		public Color penny;
		public Color nickel;
		public Color dime;
		public int value = 3;
		string coinType = "penny";

		public override void AdditionalStartFunctions () {
			transform.localScale = new Vector3(0.3f,0.3f,1f);
			coinType = "penny";
			mySR.color = penny;
			value = 3;
			RollUpgrade();
		}

		void RollUpgrade(){
			// Integer overload, so the roll is 0 to 100, and the coin upgrades only when the roll
			// beats the luck stat; with luck 60, for example, a roll of 61 or more upgrades it.
			float randomUp = Random.Range(0,101);
			luck = StatsHolder.instance.GetUpgradeStat("luck", 1);
			if(randomUp > luck){
				if(coinType == "penny"){
					transform.localScale = new Vector3(0.4f,0.4f,1f);
					coinType = "nickel";
					mySR.color = nickel;
					value = 10;
					// A nickel rolls again for a dime; a dime matches neither branch, so the
					// recursion stops there.
					RollUpgrade();
				}else if(coinType == "nickel"){
					transform.localScale = new Vector3(0.5f,0.5f,1f);
					coinType = "dime";
					mySR.color = dime;
					value = 20;
				}

			}
		}

		public override void OnPlayerContact () {
			StatsHolder.instance.soulsBanked += value;
			GameChanger.instance.money += value;
			AudioManager.instance.Play("Ding");
			HUD_Manager.instance.SetSoulText();
			if(ScoreBar.instance){
				ScoreBar.instance.AddScore(value);
			}
			Disable();
		}

		public override void OnWallContact () {
		}
	}
