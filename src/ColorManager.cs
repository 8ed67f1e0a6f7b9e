/*
 * Maps each Colors value to a fixed RGB tint and saves the ball and trail colour choices in
 * PlayerPrefs. All members are static, so callers use them without an instance.
 */
using UnityEngine;
public class ColorManager : MonoBehaviour
{

    public static Color GetColor(Colors chosenColor)
    {
        switch(chosenColor) 
        {
            case Colors.Red:
                return new Color32(255, 105, 97, 255);
            case Colors.Orange:
                return new Color32(255, 179, 71, 255);
            case Colors.Yellow:
                return new Color32(253, 253, 150, 255);
            case Colors.Green:
                return new Color32(119, 221, 119, 255);
            case Colors.Blue:
                return new Color32(137, 207, 240, 255);
            case Colors.Indigo:
                return new Color32(119, 158, 203, 255);
            case Colors.Violet:
                return new Color32(150, 111, 214, 255);
            default:
                // Any Colors value without its own case falls back to white.
                return Color.white;
        }
    }

    public static void setBallColor(Colors newColor)
    {
        // For an enum, GetHashCode returns its underlying integer, so the stored int can be cast
        // back to Colors.
        PlayerPrefs.SetInt("BallColor", newColor.GetHashCode());
    }

    public static void setTrailColor(Colors newColor)
    {
        PlayerPrefs.SetInt("TrailColor", newColor.GetHashCode());
    }
}
