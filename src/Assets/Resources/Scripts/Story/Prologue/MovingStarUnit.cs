/*
 * Tints one star sprite with the color it is given.
 */
using UnityEngine;

public class MovingStarUnit : MonoBehaviour {

    public UISprite star;

    public void SetStarColor(Color _color) {
        star.color = _color;
    }
}
