/*
 * Paints the boss's pupil, eye and skin sprites with one of three colour sets chosen by form. It
 * also switches all of them between two sorting layers for background and foreground.
 */
using UnityEngine;

/// <summary>
/// Runs in edit mode too, so changing the form or the colours in the inspector repaints the sprites
/// without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class FinalBossColours : MonoBehaviour
{

    public Color skinColour1;
    public Color skinColour2;
    public Color skinColour3;
    public SpriteRenderer[] skinSprites;

    public Color eyeColour1;
    public Color eyeColour2;
    public Color eyeColour3;
    public SpriteRenderer eyeSprite;

    public Color pupilColour1;
    public Color pupilColour2;
    public Color pupilColour3;
    public SpriteRenderer pupilSprite;

    public int form =1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Recolours every frame; a form outside 1–3 leaves the last colours in place.
        if (form == 1)
        {
            Recolour(pupilColour1, eyeColour1, skinColour1);

        }
        else if (form == 2)
        {
            Recolour(pupilColour2, eyeColour2, skinColour2);

        }
        else if (form == 3)
        {
            Recolour(pupilColour3, eyeColour3, skinColour3);

        }
    }


    public void Recolour(Color pupil, Color eye, Color skin)
    {

        pupilSprite.color = pupil;
        eyeSprite.color = eye;

        foreach (SpriteRenderer sprite in skinSprites)
        {
            sprite.color = skin;
        }

    }

    /// <summary>
    /// The pupil, the eye and every skin sprite share one layer, so the parts are never split
    /// across layers.
    /// </summary>
    public void SetForeground()
    {
        pupilSprite.sortingLayerName = "FinalBoss2";
        eyeSprite.sortingLayerName = "FinalBoss2";

        foreach (SpriteRenderer sprite in skinSprites)
        {
            sprite.sortingLayerName = "FinalBoss2";
        }

    }

    public void SetBackground()
    {
        pupilSprite.sortingLayerName = "FinalBoss1";
        eyeSprite.sortingLayerName = "FinalBoss1";

        foreach (SpriteRenderer sprite in skinSprites)
        {
            sprite.sortingLayerName = "FinalBoss1";
        }

    }

}
