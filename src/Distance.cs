/*
 * Accumulates distance as Time.deltaTime × ScrollBackground.speed / 2 each frame, so at speed 2 it
 * adds one metre per second, and shows it rounded. Rejouer resets the static count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Distance : MonoBehaviour
{

    public Text countText;
    public static float count;

    void Start(){
        countText.text = "";
    }

    void Update(){
        count += Time.deltaTime * ScrollBackground.speed/2;
        countText.text = Mathf.Round(count) + "m";
    }
}
