/*
 * Backs a settings menu. OnEnable wires each control's change event to a handler that applies the
 * value to Screen, QualitySettings or the audio sources and records it in a fresh GameSettings. It
 * also collects the audio sources under the sounds object and fills the resolution list. SAVE
 * writes the controls' values to PlayerPrefs, and Load sets them back so the same handlers reapply
 * them. Update keeps searching for an object named SFX while none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain holder for the chosen values; gamma starts at 0.5 and the rest at their type defaults.
/// </summary>
public class GameSettings
{
    public bool _isFullScreen;
    public int TextQual;
    public int AA;
    public int rezdex;
    public float gamma = 0.5f;
    public float Music_Volume;
    public float Master_Volume;
    public float SFX_Volume;

    
}

public class SettingManager : MonoBehaviour
{
    public Toggle Screentoggle;
    public Dropdown RezDrop;
    public Dropdown TexDrop;
    public Dropdown AADrop;

    public Slider gammaSldier;

    public AudioSource[] MasterSource;
    public AudioSource MusicSource;
    public AudioSource[] SfxSource;

    public Slider MusicSlider;
    public Slider MasterSlider;
    public Slider SFXSlider;

    public Resolution[] resolutions;

    public GameSettings Settings;

    public GameObject sounds;
    
    private void OnEnable()
    {
        Settings = new GameSettings();
        Screentoggle.onValueChanged.AddListener(delegate {
                onScreenToggle();
        });

        RezDrop.onValueChanged.AddListener(delegate {
            RezChange();
        });

        TexDrop.onValueChanged.AddListener(delegate {
            TextChange();
        });

        AADrop.onValueChanged.AddListener(delegate {
            AAChange();
        });
        
        MasterSlider.onValueChanged.AddListener(delegate {
            MasterChange();
        });

        MusicSlider.onValueChanged.AddListener(delegate {
            MusicChange();
        });

        SFXSlider.onValueChanged.AddListener(delegate {
            SFXChange();
        });

        LoadSounds();

        // Dropdown options are added in the order of Screen.resolutions, so RezChange can use the
        // dropdown index directly as the array index.
        resolutions = Screen.resolutions;
        RezDrop.options.Clear();

        foreach (var res in resolutions)
        {
            RezDrop.options.Add(new Dropdown.OptionData(res.ToString()));
        }
    }
    

    public void onScreenToggle()
    {
        Screen.fullScreen = Screentoggle.isOn;
        Settings._isFullScreen = Screentoggle.isOn;
    }

    public void RezChange()
    {
        Screen.SetResolution(resolutions[RezDrop.value].width,resolutions[RezDrop.value].height,Screen.fullScreen);
    }
    
    void LoadSounds()
    {
        if (sounds)
        {
            var count = sounds.transform.childCount;

            MasterSource = new AudioSource[count];
            // All children become master sources, and every child but the last is an SFX source;
            // the last child is the music source. With 4 children, MasterSource has 4 entries,
            // SfxSource gets children 0 to 2 and MusicSource is child 3.
            SfxSource = new AudioSource[count-1];
            for (int i=0;i<count;i++)
            {
                MasterSource[i] = sounds.transform.GetChild(i).GetComponent<AudioSource>();
                if (i < count-1)
                {
                    SfxSource[i] = sounds.transform.GetChild(i).GetComponent<AudioSource>();
                }

            }
            MusicSource = MasterSource[count-1];
        }
    }

    public void TextChange()
    {
        Settings.TextQual = TexDrop.value;
        // Each step halves texture resolution: 0 is full size, 1 is half, 2 is a quarter.
        QualitySettings.masterTextureLimit = Settings.TextQual;
    }

    public void AAChange()
    {
        // The dropdown index is used as a power of two: index 0 gives 1, 1 gives 2, 2 gives 4 and
        // 3 gives 8 samples.
        Settings.AA = (int)Mathf.Pow(2, AADrop.value);
        QualitySettings.antiAliasing = Settings.AA;
    }

    public void MasterChange()
    {
        for (int i = 0; i < MasterSource.Length; i++)
        {
            // Sets every source, music included, and overwrites all three stored volumes, so
            // moving it replaces earlier music or SFX slider levels on the sources.
            MasterSource[i].volume = Settings.Master_Volume = Settings.SFX_Volume = Settings.Music_Volume = MasterSlider.value;


        }
    }

    void Update()
    {
        if (!sounds)
        {
            // The search repeats each frame while no SFX object exists; once one is found,
            // LoadSounds fills the source arrays.
            sounds = GameObject.Find("SFX");
            LoadSounds();
        }
    }
    public void MusicChange()
    {
        MusicSource.volume = Settings.Music_Volume = MusicSlider.value;
    }
    public void SFXChange()
    {
        for (int i = 0; i < SfxSource.Length; i++)
        {
            SfxSource[i].volume = Settings.SFX_Volume = SFXSlider.value;
        }
    }

    public void SAVE()
    {
        // The controls' values: a setting not picked since the menu opened keeps what it shows, not the zero in Settings.
        Settings.rezdex = RezDrop.value;
        PlayerPrefs.SetInt("_isFullScreen", Screentoggle.isOn ? 1 : 0);
        PlayerPrefs.SetInt("rezdex", Settings.rezdex);
        PlayerPrefs.SetInt("TextQual", TexDrop.value);
        // The dropdown index; Settings.AA is 2 to its power.
        PlayerPrefs.SetInt("AA", AADrop.value);
        PlayerPrefs.SetFloat("gamma", gammaSldier.value);
        PlayerPrefs.SetFloat("Master_Volume", MasterSlider.value);
        PlayerPrefs.SetFloat("Music_Volume", MusicSlider.value);
        PlayerPrefs.SetFloat("SFX_Volume", SFXSlider.value);
    }

    /// <summary>
    /// Sets the controls back to the saved values (unsaved ones keep theirs); their listeners apply them. Master goes
    /// first because its listener sets every source.
    /// </summary>
    public void Load()
    {
        // Setting a control to the value it already has raises no change event, so that setting is
        // not reapplied.
        Screentoggle.isOn = PlayerPrefs.GetInt("_isFullScreen", Screentoggle.isOn ? 1 : 0) == 1;
        RezDrop.value = PlayerPrefs.GetInt("rezdex", RezDrop.value);
        TexDrop.value = PlayerPrefs.GetInt("TextQual", TexDrop.value);
        AADrop.value = PlayerPrefs.GetInt("AA", AADrop.value);
        gammaSldier.value = PlayerPrefs.GetFloat("gamma", gammaSldier.value);
        MasterSlider.value = PlayerPrefs.GetFloat("Master_Volume", MasterSlider.value);
        MusicSlider.value = PlayerPrefs.GetFloat("Music_Volume", MusicSlider.value);
        SFXSlider.value = PlayerPrefs.GetFloat("SFX_Volume", SFXSlider.value);
    }
}
