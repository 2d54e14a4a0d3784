/*
 * Spawns copies of the meteorite prefab just beyond the right edge of the view at random
 * intervals. Start caches the world position of the screen's top-right corner, then starts the
 * endless Vague loop, which waits 5 to 15 seconds before each Spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApparitionObstacles : MonoBehaviour
{
    public GameObject Météorite_Préfab;
    public float respawnTime = 1.0f;
    private Vector2 screenBounds;

    void Start(){
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        StartCoroutine(Vague());
    }

    void Spawn(){
        GameObject meteorite = Instantiate(Météorite_Préfab);
        // The copy starts four units right of that corner, at a random height between -3 and 0.5.
        meteorite.transform.position = new Vector2(screenBounds.x+4, Random.Range(-3.0f,0.5f));
    }

    IEnumerator Vague(){
        while(true){
            yield return new WaitForSeconds(Random.Range(5f,15f));
            Spawn();
        }
    }
}
