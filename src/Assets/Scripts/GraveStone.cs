/*
 * On landing, shows the death text and the souls-recovered count from GameChanger's money, plays
 * the landing sound and shakes the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraveStone : MonoBehaviour
{
    public AudioSource landSound;
    public Text deathText;
    public Text soulsText;

    public void OnLanding()
    {
        deathText.enabled = true;
        soulsText.text = GameChanger.instance.money + " souls recovered";
        soulsText.enabled = true;

        landSound.Play();
        GameChanger.instance.camShaker.StartShake(0.5f, 0.3f);
    }
}
