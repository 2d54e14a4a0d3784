/*
 * Scrolls the background and star layers left at separate speeds that each rise by 0.001 per
 * frame. Each layer snaps back to its starting position once it passes a fixed x.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    public GameObject Background;
    private Vector3 startPOS;
    public GameObject Stars;
    private Vector3 startPOSstars;

    public static float speed = 2.0f;
    public static float speedstars = 3.0f;

    void Start(){
        startPOS = Background.transform.position;
        startPOSstars = Stars.transform.position;
    }

    void Update(){
        Vector3 Move = new Vector3(-1, 0, 0) * Time.deltaTime;
        Background.transform.Translate(Move * speed);
        Stars.transform.Translate(Move * speedstars);
        // The increase is per frame, not per second: at 60 fps, speed rises by 0.06 each second.
        // Distance and Déplacement also read the static speed.
        speed += 0.001f;
        speedstars += 0.001f;
        if(Background.transform.position.x < -31.385f){
            Background.transform.position = startPOS;
        }
        if(Stars.transform.position.x < -18f){
            Stars.transform.position = startPOSstars;
        }
    }

    /// <summary>
    /// Gives instance access to the shared static speed.
    /// </summary>
    public float ValeurSpeed(){
        return speed;
    }
}
