/*
 * Leaves the classic mode view, by Escape or by calling Return, reactivating the cabinet scene,
 * playing its zoomOut animation and hiding classic mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToCabinet : MonoBehaviour
{
    public GameObject cabinetScene;
    public Animator sceneAnim;
    public GameObject classicMode;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Return();
        }
    }

    public void Return()
    { 
        cabinetScene.SetActive(true);
        sceneAnim.SetTrigger("zoomOut");
        classicMode.SetActive(false);
    }
}
