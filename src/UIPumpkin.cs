/*
 * Swaps the first number images to pumpkinSprite; number must not exceed the length of image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPumpkin : MonoBehaviour {
    public Sprite pumpkinSprite;
    public Image[] image;
    
    public void ShowOnUI(int number) {
        for (int i = 0; i < number; i++)
        {
            image[i].sprite = pumpkinSprite;
        }
    }
}
