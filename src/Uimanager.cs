using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's value on a slider.
/// </summary>
public class Uimanager : MonoBehaviour
{
    public static Uimanager instance;
    public Slider slider;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Moves the slider to the value over ten frames, ending exactly on it.
    /// </summary>
    public IEnumerator ChanGevalueSlide(float value)
    {
        float step = Mathf.Abs(value - slider.value) / 10f;
        while (slider.value != value)
        {
            slider.value = Mathf.MoveTowards(slider.value, value, step);
            yield return null;
        }
    }
}
