/*
 * Recolours a set of sprites every frame, in edit mode as well, from the boss's form. Forms 1, 2
 * and 3 pick colour1 to colour3; any other form leaves the colours unchanged. The other two
 * methods move the sprites between the FinalBoss1 and FinalBoss2 sorting layers.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GenericColourChanger : MonoBehaviour {
    public FinalBossColours bossScript;

    public Color colour1;
    public Color colour2;
    public Color colour3;
    public SpriteRenderer[] sprites;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Because this also runs in the editor, bossScript must be assigned or each frame throws.
        foreach(SpriteRenderer sprite in sprites) {
            if (bossScript.form == 1) {
                sprite.color = colour1;
            } else if(bossScript.form == 2) {
                sprite.color = colour2;
            } else if(bossScript.form ==3) {
                sprite.color = colour3;
            }
        }
    }

    /// <summary>
    /// The sorting layer names must exist in the project's sorting layer settings.
    /// </summary>
    public void SetForeground() {
        foreach(SpriteRenderer sprite in sprites) {
            sprite.sortingLayerName = "FinalBoss2";
        }
    }

    public void SetBackground() {
        foreach(SpriteRenderer sprite in sprites) {
            sprite.sortingLayerName = "FinalBoss1";
        }
    }
}
