/*
 * Power-up pickup that removes itself when an object tagged PLAYER touches it, or after 6 real
 * seconds regardless of time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Powerup : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Putimer());
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator Putimer()
    {
        yield return new WaitForSecondsRealtime(6);
        Destroy(this.gameObject);
    }
    }
