/*
 * Awake reads the saved TrailColor, which is 0 when unset, tints the trail button and trail image
 * with that colour, and shows the Random label only when the value is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomiseBallPanelControl : MonoBehaviour
{
    public Button trailColorButton;

    public Image trailImage;

    public int CurrentTrailColor { get; set; }

    private void Awake()
    {
        CurrentTrailColor = PlayerPrefs.GetInt("TrailColor", 0);
        trailColorButton.image.color = ColorManager.GetColor((Colors)CurrentTrailColor);
        trailImage.color = ColorManager.GetColor((Colors)CurrentTrailColor);
        trailColorButton.transform.Find("RandomTextPro").gameObject.SetActive(CurrentTrailColor == 0);
    }
}
