/*
 * Holds the scene-wide battle state that other components reach through the static instance: the
 * chapter, the pause flag, camera and ship references, and the four arena walls. SetBattleBounds
 * turns a width and height into wall targets centred on the origin, and LerpWalls, run from Update
 * every frame, slides each wall toward its target. Update also switches the music between an
 * intense mix and a quiet mix through MusicManager, unless overrideMusicSwitcher is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameChanger : MonoBehaviour
{
    public static GameChanger instance;
    public int thisChapter;
    public CamController camCont;
    public CamShake camShaker;
    public int money;

    public bool paused;
    public GameObject player;
    public ShipMain sm;
    public BoxCollider2D battleGround;

    public Transform rightWall;
    public Transform leftWall;

    public Transform topWall;
    public Transform botWall;

    public Vector2 rightWallTarg;
    public Vector2 leftWallTarg;
    public Vector2 topWallTarg;
    public Vector2 botWallTarg;
    public float wallMoveSpeed;

    public float width;
    public float height;
    //top left
    public Vector2 topLeft;
    //top Right
    public Vector2 topRight;
    //bot left
    public Vector2 botLeft;
    // bot right
    public Vector2 botRight;

    /// <summary>
    /// When true, Update leaves the music volumes alone so another sequence can control them.
    /// </summary>
    public bool overrideMusicSwitcher;

    /// <summary>
    /// Target volumes for MusicManager.SetTrackVolumes, in bass, melody, metal and choir order.
    /// Update uses mQ while calm and mI in danger, so each array needs at least four entries.
    /// </summary>
    public float[] mQ;
    public float[] mI;
    /// <summary>
    /// Counts real seconds since danger last ended. Starting at 3 lets the first calm frame pass
    /// the over-3 check and apply the mQ volumes at once.
    /// </summary>
    float resetMusicCounter = 3;
    void Awake()
    {
        instance = this;    
        SetBattleBounds(21, 12);
        camCont = (CamController)FindObjectOfType(typeof(CamController));
        camShaker = (CamShake)FindObjectOfType(typeof(CamShake));

        // Replaces the targets just computed from 21 by 12 with the walls' scene positions, so the
        // walls do not move at start. Width, height, the corners and the collider keep the 21 by
        // 12 values.
        topWallTarg = topWall.position;
        botWallTarg = botWall.position;
        rightWallTarg = rightWall.position;
        leftWallTarg = leftWall.position;
    }

    private void Update()
    {
        LerpWalls();

        if(!overrideMusicSwitcher)
        {
            if(EnemyManager.instance.dangerCounter > 5 || ShipMain.instance.inDanger)
            {
                MusicManager.instance.metalTrackFade = 1;

                MusicManager.instance.SetTrackVolumes(mI[0], mI[1], mI[2],  mI[3]);
                resetMusicCounter = 0;
            }
            else
            {
                resetMusicCounter += 1 * Time.unscaledDeltaTime;
                if(resetMusicCounter > 3)
                {
                    MusicManager.instance.metalTrackFade = 0.2f;


                    MusicManager.instance.SetTrackVolumes(mQ[0], mQ[1], mQ[2], mQ[3]);
                }
            }
        }
    }
    public void LerpWalls()
    {
        topWall.position = Vector2.MoveTowards(topWall.position, topWallTarg, wallMoveSpeed * Time.deltaTime);
        botWall.position = Vector2.MoveTowards(botWall.position, botWallTarg, wallMoveSpeed * Time.deltaTime);

        rightWall.position = Vector2.MoveTowards(rightWall.position, rightWallTarg, wallMoveSpeed * Time.deltaTime);
        leftWall.position = Vector2.MoveTowards(leftWall.position, leftWallTarg, wallMoveSpeed * Time.deltaTime);
    }

    public void SetBattleBounds(float w, float h)
    {
        width = w;
        height = h;

        // Example for 21 by 12: top (0, 6), bottom (0, -6), right (10.5, 0), left (-10.5, 0), so
        // topLeft becomes (-10.5, 6).
        topWallTarg = new Vector2(0, height/2);
        botWallTarg = new Vector2(0, (height / 2) * -1);

        rightWallTarg = new Vector2(width / 2, 0);
        leftWallTarg = new Vector2((width / 2) * -1, 0);
        //top left corner
        topLeft = new Vector2(leftWallTarg.x, topWallTarg.y);
        //top Right
        topRight = new Vector2(rightWallTarg.x, topWallTarg.y);
        //bot left
        botLeft = new Vector2(leftWallTarg.x, botWallTarg.y);
        // bot right
        botRight = new Vector2(rightWallTarg.x, botWallTarg.y);
        battleGround.size = new Vector2(width, height);
    }

    public void SetCamSize(float size, float speed)
    {
        camCont.zoomSpeed = speed;
        camCont.targetCamSize = size;
    }

    public void NextWave()
    {
        foreach (var item in EnemyManager.instance.enemiesOnScreenScripts)
        {
            item.OnDeath();
        }

        EventController.instance.SkipToNextWave();

    }
}
