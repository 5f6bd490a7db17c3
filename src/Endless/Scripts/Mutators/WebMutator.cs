/*
 * Two seconds after starting, spawns 1 to 9 web prefabs and gives each two random endpoints. Each
 * endpoint lies on one arena wall, built from GameChanger's wall targets and its width or height.
 */
using System.Collections;
using UnityEngine;

public class WebMutator : BaseMutator
{
    public GameObject web;

    public override IEnumerator Mutator()
    {
        yield return new WaitForSeconds(2);
        int noOfWebs = Random.Range(1, 10);
        for (int i = 0; i < noOfWebs; i++)
        {
            // Each web is spawned at the origin, and its two endpoints go to Web.StartSetup.
            GameObject webObject = Instantiate(web, Vector3.zero, transform.rotation);
            Web webScript = webObject.GetComponent<Web>();
            webScript.StartSetup(GetPosition(), GetPosition());
        }
    }

    private Vector2 GetPosition()
    {
        // Range(1, 5) gives 1 to 4: 1 uses topWallTarg, 2 botWallTarg, 3 rightWallTarg, and 4
        // leftWallTarg.
        int tempInt = Random.Range(1, 5);
        Debug.Log(tempInt);
        float tempX = 0;
        float tempY = 0;
        if (tempInt == 1)
        {
            // The coordinate along the wall is a random fraction from -0.5 to 0.5 of width, so
            // width 30 gives x between -15 and 15.
            tempX = GameChanger.instance.width * Random.Range(-0.5f, 0.5f);
            tempY = GameChanger.instance.topWallTarg.y;
        }
        else if (tempInt == 2)
        {
            tempX = GameChanger.instance.width * Random.Range(-0.5f, 0.5f);
            tempY = GameChanger.instance.botWallTarg.y;
        }
        else if (tempInt == 3)
        {
            tempY = GameChanger.instance.height * Random.Range(-0.5f, 0.5f);
            tempX = GameChanger.instance.rightWallTarg.x;
        }
        else
        {
            tempY = GameChanger.instance.height * Random.Range(-0.5f, 0.5f);
            tempX = GameChanger.instance.leftWallTarg.x;
        }
        Vector2 position = new Vector2(tempX, tempY);
        return position;
    }
}
