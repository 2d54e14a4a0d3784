/*
 * Keeps the player's health in a static field that other scripts change. Each frame it clamps that
 * value to NumOfHearts, pauses time and shows Canvas once health reaches zero, and redraws the
 * heart images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarreVie : MonoBehaviour
{
    public int NumOfHearts;
    public GameObject Canvas;

    public Image[] hearts;

    public Sprite fullHeart;
    public Sprite emptyHeart;
    public static int Health = 3;

    void Update(){
        if(Health > NumOfHearts){
            Health = NumOfHearts;
        }
        if(Health <= 0){
            Time.timeScale = 0;
            Canvas.SetActive(true);
        }
        // For example, with Health 2, NumOfHearts 3 and five images, images 0–1 are full, image 2
        // is empty and images 3–4 are hidden.
        for(int i=0; i < hearts.Length; i++){
            if(i < Health){
                hearts[i].sprite = fullHeart;
            }else{
                hearts[i].sprite = emptyHeart; 
            }
            if(i < NumOfHearts){
                hearts[i].enabled = true;
            }else{
                hearts[i].enabled = false;
            }
        }
    }
}
