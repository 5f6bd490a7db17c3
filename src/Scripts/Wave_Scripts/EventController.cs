using UnityEngine;
using UnityEngine.UI;

public class EventController : MonoBehaviour //controls the main wave loop 
{
	public static EventController instance;
	public GameObject ship;

	public ShipMain baseShip;

	public Material shipGlitch;

	public WaveManager wm;

	string currentWave;

	public Text waveText, flavourText;

	public int waveNumber;

	public bool active = true;


	private void Awake()
	{
		instance = this;
	}

	// Start is called before the first frame update
	void Start()
	{
		wm.CalculateRun();

		ship = GameObject.FindGameObjectWithTag("PLAYER");
	}

	public void SkipToNextWave() //skip to the next wave, for testing and for resurrection 
	{
		active = true;
		// Starts the wave at the current number, then increments, so waveNumber holds the next
		// wave to start.
		wm.startWave(waveNumber);
		waveNumber++;
	}


}
