using UnityEngine;

public class AndroidExit : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Escape is also what Android sends for the back button.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        } 
    }
}
