/*
 * Loads the MainMenu scene when Return is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ReurnScript : MonoBehaviour
{
    
    public void Return(){
		SceneManager.LoadScene("MainMenu");
	}
}
