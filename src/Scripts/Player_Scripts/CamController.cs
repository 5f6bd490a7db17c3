/*
 * Moves the camera smoothly toward a target and zooms it smoothly toward a target size, using
 * unscaled time so both keep working when time is slowed. CalculateExtents runs each frame before
 * the move. It works out how far the view reaches, keeps the view inside the arena walls, and
 * keeps the camera centre within shipClamp of the ship. SetTargetTemp points the camera at another
 * object for 0.4 real seconds and then returns it to the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamController : MonoBehaviour
{
    //this is a script that controls the camera movements. it will make the camera follow the target 
    public static CamController instance;

    public Camera mainCam;

    public GameObject ship, target;

    public float flwSpeed; //the speed to switch between object is dependent on where its switching to 

    public Transform rightWall;
    float rightBound;
    public Transform leftWall;
    float leftBound;
    public Transform topWall;
    float topBound;
    public Transform botWall;
    float botBound;


    float shipRightBound;
    float shipLeftBound;
    float shipTopBound;
    float shipBotBound;

    float xTarg, yTarg;
    Vector3 boundedTarget; //target to follow, dependent on boundaries to stop it from moving too fast and wildly 


    public float vertExtent;
    public float horizExtent;
    public float defaultCamSize = 7;

    public float currentCamSize, targetCamSize;
    public float zoomSpeed;

    public bool lockToShip = true;

    public float shipClamp;

    int currentPriority;


    private void Awake()
    {
        instance = this;
        // With shipClamp at 1, the camera centre can drift at most one unit from the ship on each
        // axis.
        shipClamp = 1;
    }

    private void Start()
    {
        ship = ShipMain.instance.gameObject;
        target = ship;



        rightWall = GameChanger.instance.rightWall;
        leftWall = GameChanger.instance.leftWall;
        topWall = GameChanger.instance.topWall;
        botWall = GameChanger.instance.botWall;
    }

    private void Update()
    {
        currentCamSize = Mathf.Lerp(currentCamSize, targetCamSize, zoomSpeed * Time.unscaledDeltaTime);
        CalculateExtents();

        if (target && lockToShip)
        {
            transform.position = Vector3.Lerp(transform.position, boundedTarget, flwSpeed * Time.unscaledDeltaTime);
        }

        if (Camera.main)
        {
            Camera.main.orthographicSize = currentCamSize;
        }
    }

    public void SetTarget(GameObject nextTarget, float fSpeed)
    {
        this.target = nextTarget;
        flwSpeed = fSpeed;
    }

    public void SetTargetTemp(GameObject nextTarget, float fSpeed)
    {
        // Stopping earlier coroutines cancels any temporary target still pending, so the last call
        // decides when the camera returns to the ship.
        StopAllCoroutines();
        StartCoroutine(moveScreen(nextTarget, fSpeed));
    }

    public IEnumerator moveScreen(GameObject nextTarget, float fSpeed)
    {
        this.target = nextTarget;
        flwSpeed = fSpeed;
        yield return new WaitForSecondsRealtime(0.4f);
        this.target = ship;
        flwSpeed = 10;


    }

    private void CalculateExtents()
    {
        GameObject tempTarg;
        // While the ship is in danger, any other target is ignored so the ship stays in view.
        if (ShipMain.instance.inDanger)
        {
            tempTarg = ship;
        } //keeps the ship on the screen in normal gameplay 
        else
        {
            tempTarg = target;
        } //allows the screen to go wherever the target goes for intended situations - intercom etc 

        vertExtent = currentCamSize;
        horizExtent = mainCam.aspect * currentCamSize;


        // When the arena is narrower than the view, both bounds become 0 and the camera centres on
        // x = 0 instead of clamping between walls.
        if (GameChanger.instance.width < horizExtent * 2)
        {
            rightBound = 0;
            leftBound = 0;
        }
        else
        {
            rightBound = rightWall.position.x - horizExtent;
            leftBound = leftWall.position.x + horizExtent;
        }

        if (GameChanger.instance.height < vertExtent * 2)
        {
            topBound = 0;
            botBound = 0;
        }
        else
        {
            topBound = topWall.position.y - vertExtent;
            botBound = botWall.position.y + vertExtent;
        }

        // Example: size 7 and a 16:9 aspect give horizExtent of about 12.44; with walls at ±20 the
        // bounds are ±7.56, so a ship at x = 18 clamps both ship bounds to 7.56.
        shipRightBound = Mathf.Clamp(ship.transform.position.x + shipClamp, leftBound, rightBound);
        shipLeftBound = Mathf.Clamp(ship.transform.position.x - shipClamp, leftBound, rightBound);
        shipTopBound = Mathf.Clamp(ship.transform.position.y + shipClamp, botBound, topBound);
        shipBotBound = Mathf.Clamp(ship.transform.position.y - shipClamp, botBound, topBound);


        // A missing target falls back to the ship before its position is read.
        if (target == null)
        {
            target = ship;
            tempTarg = ship;
        }
        xTarg = Mathf.Clamp(tempTarg.transform.position.x, shipLeftBound, shipRightBound);
        yTarg = Mathf.Clamp(tempTarg.transform.position.y, shipBotBound, shipTopBound);
        // z is fixed at -10 whatever the target's z is.
        boundedTarget = new Vector3(xTarg, yTarg, -10);

    }


}
