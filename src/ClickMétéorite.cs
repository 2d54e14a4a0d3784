/*
 * When clicked, spawns Explosion one unit to the left of this object and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickMétéorite : MonoBehaviour
{
    public GameObject Explosion;
    private GameObject explosionInstance;

    void Start()
    {

    }

    void OnMouseDown(){
        explosionInstance = Instantiate(Explosion);
        explosionInstance.transform.position = new Vector2(transform.position.x-1, transform.position.y);
        Destroy(gameObject);
    }

}
