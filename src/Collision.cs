/*
 * Handles trigger contacts only left of x = -3. A medium meteorite clone sets health to zero; a
 * small one spawns an explosion one unit to its left, removes itself and costs one health.
 */
using UnityEngine;
using UnityEngine.UI;


public class Collision : MonoBehaviour
{
    public GameObject Explosion;
    private GameObject explosionInstance;

    private void OnTriggerEnter2D(Collider2D collision) {
        if(transform.position.x < -3){
            Debug.Log("COLLISION");
            // Instantiate appends "(Clone)" to the name, so these checks match only spawned copies
            // of prefabs with exactly these names.
            if(this.name == "Météorite_Moyen(Clone)"){
                Debug.Log("Gros");
                BarreVie.Health = 0;
            }
            if(this.name == "Météorite_Petite(Clone)"){
                Debug.Log("Petit");
                Destroy(gameObject);
                explosionInstance = Instantiate(Explosion);
                explosionInstance.transform.position = new Vector2(transform.position.x-1, transform.position.y);
                Destroy(gameObject);
                BarreVie.Health = BarreVie.Health - 1;
                
            }
        }
    }
}
