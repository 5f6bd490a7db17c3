/*
 * Turns Escape into a pause-button click and each touch into weapon input for the ship. A touch
 * that begins on a collider in the "hud" layer receives a "clicked" message; any other new touch
 * fires the active weapon, later phases hold it, and lifting the touch releases it.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    private Vector3 CursorPosition;

    int mouseMask;
    /// <summary>
    /// A single flag covers all touches, so any touch that ends releases the weapon, even while
    /// another touch is still down.
    /// </summary>
    bool hold;
    public GameObject hud;

    // Start is called before the first frame update
    void Start()
    {
        // Assigned in Start rather than Awake, so it is null for any code that runs before this
        // component's Start.
        instance = this;

        mouseMask = LayerMask.GetMask("hud");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButton.instance.clicked();
        }

        if (Input.touchCount > 0 && !ShipMain.dead && !GameChanger.instance.paused)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                //set target to input mouse position, 
                CursorPosition = Input.GetTouch(i).position;
                CursorPosition = Camera.main.ScreenToWorldPoint(CursorPosition);


                if (touch.phase == TouchPhase.Began)
                {
                    // With a zero direction, the cast only tests the touch point against hud
                    // colliders within the mask.
                    RaycastHit2D hitInfo = Physics2D.Raycast(CursorPosition, Vector2.zero, 2, mouseMask);

                    if(hitInfo.collider)
                    {
                        hitInfo.collider.gameObject.SendMessage("clicked");
                    }

                    else 
                    {

                        // When the weapon is out of ammo, it plays the dry-fire sound and aims
                        // instead of firing. The return ends Update for this frame and skips any
                        // remaining touches.
                        if (ShipMain.instance.activeWeapon.myStats.hasAmmo && ShipMain.instance.activeWeapon.ammo <= 0)
                        {
                            AudioManager.instance.Play("dryfire");
                            ShipMain.instance.activeWeapon.SetVelocity(7);
                            ShipMain.instance.activeWeapon.rotateToMouse(CursorPosition);
                            return;
                        }

                        hold = true;
                        ShipMain.instance.activeWeapon.OnClick(CursorPosition);
                        HUD_Manager.instance.ExitWeaponSelection();
                    }
                }

                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if(hold)
                    {
                        ShipMain.instance.activeWeapon.OnClickUp(CursorPosition);
                        HUD_Manager.instance.ExitWeaponSelection();
                        hold = false;
                    }

                }


                else
                {
                    if(hold)
                    ShipMain.instance.activeWeapon.OnHold(CursorPosition);
                }

            }
        }

    }

    void CheckHud()
    {

    }
}
