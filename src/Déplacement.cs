/*
 * Sends a meteorite left at a constant speed and destroys it once it has passed well beyond the
 * view.
 */
using UnityEngine;

public class Déplacement : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector2 screenBounds;
    private float SpeedBackground;

    void Start(){
        SpeedBackground = GameObject.Find("Background").GetComponent<ScrollBackground>().ValeurSpeed();
        rb = GetComponent<Rigidbody2D>();
        // Speed is sampled only once, so each meteorite keeps the background speed from its spawn
        // time plus 6; for example, speed 2.5 gives a velocity of -8.5 units per second.
        rb.velocity = new Vector2(-(SpeedBackground + 6), 0);
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
    }

    void Update(){
        // Mirrors the +4 spawn offset in ApparitionObstacles on the negative side.
        if(gameObject.transform.position.x < -(screenBounds.x + 4)){
            Destroy(gameObject);
        }
    }

}
