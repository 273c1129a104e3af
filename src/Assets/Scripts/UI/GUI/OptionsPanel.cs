/*
 * Exposes the options screen's flag buttons, back buttons and volume sliders set in the inspector,
 * plus a static lookup for the panel.
 */
using UnityEngine;

public class OptionsPanel : LanguageSpecificPanel {

    public UIRadioBtn[] flags;
    public UIButton[] backButtons;
    public UISlider musicVolumeSlider;
    public UISlider soundsVolumeSlider;

    public static LanguageSpecificPanel Instance
    {
        get
        {
            // First, try to find it.
            Object[] found = Resources.FindObjectsOfTypeAll(typeof (OptionsPanel));
            OptionsPanel result = found.Length > 0 ? (OptionsPanel) found[0] : null;
            if (result != null)
            {
                return result;
            }
            // If that fails, create it.
            GameObject go = new GameObject("Language Specific Panel");
            result = go.AddComponent<OptionsPanel>();
            return result;
        }
    }

    public UIButton[] BackButtons
    {
        get { return backButtons; }
    }

    public UISlider MusicVolumeSlider
    {
        get { return musicVolumeSlider; }
    }

    public UISlider SoundsVolumeSlider
    {
        get { return soundsVolumeSlider; }
    }
}
