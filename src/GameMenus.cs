/*
 * Runs the main menu: each button handler shows or hides panels, plays a feedback sound and, for
 * scene changes, swaps scenes through a coroutine. The panel handlers share a pattern of hiding
 * Main and the confirmation panel and then toggling their own panel, so a second press closes it
 * again; the Back handlers reopen Main. Sounds is indexed by role: 0 plays at start, 1 and 3
 * alternate on opening, and 2 plays on going back. The Default handlers reset the SettingManager
 * on the same object.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenus : MonoBehaviourPun
{
    public AudioSource[] Sounds;
    private bool toggle;
    private bool once;
    /// <summary>
    /// Set in Start, so it is usable only after this menu has started, and a later instance
    /// replaces it.
    /// </summary>
    public static GameMenus Instance;
    public GameObject button;
    public GameObject playbuttons;
    public GameObject options;
    public GameObject credit;
    public GameObject sure;
    public GameObject Audio;
    public GameObject audioP;
    public GameObject Video;
    public GameObject vidoeP;
    public GameObject Main;
    void Start()
    {
        Instance = this;
        // The start sound is skipped when this object also carries a HUDManager.
        if(!GetComponent<HUDManager>())
        if (Sounds[0])
        {
            Sounds[0].Play();
        }
    }
    private IEnumerator LoadAsyncScene(string sceneName)
    {
        // The active scene is captured before loading so that the old scene, not the new one, is
        // the one unloaded afterwards.
        Scene currentScene = SceneManager.GetActiveScene();
        // Additive loading keeps the old scene, and this coroutine with it, alive until the new
        // scene has finished loading.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        if (PhotonNetwork.IsConnected)
        {
            // Only a return to "Menu" disconnects from Photon; the other targets keep any
            // connection.
            if(sceneName == "Menu")
            {
                PhotonNetwork.Disconnect();
            }
        }

        SceneManager.UnloadSceneAsync(currentScene);
    }

    public void PlayButton()
    {
        if(sure.activeInHierarchy)
        {
            sure.SetActive(false);
        }
        
        if (Main.activeInHierarchy)
        {
            Main.SetActive(false);
        }
        // A second press hides the play buttons without a sound, while Main stays hidden.
        if (playbuttons.activeInHierarchy)
        {
            playbuttons.SetActive(false);
        }
        else
        {
            PlaySounds(1);
            playbuttons.SetActive(true);
        }
    }
    public void CreditsButton()
    {
        if (Main.activeInHierarchy)
        {
            Main.SetActive(false);
        }
        if (sure.activeInHierarchy)
        {
            sure.SetActive(false);
        }
        if (options.activeInHierarchy)
        {
            options.SetActive(false);
        }
        if (credit.activeInHierarchy)
        {
            credit.SetActive(false);
        }
        else
        {
            PlaySounds(1);
            credit.SetActive(true);
        }
    }
    public void OptionsButton()
    {
        if (Main.activeInHierarchy)
        {
            Main.SetActive(false);
        }
        if (sure.activeInHierarchy)
        {
            sure.SetActive(false);
        }
        if (credit.activeInHierarchy)
        {
            credit.SetActive(false);
        }
        if (options.activeInHierarchy)
        {
            options.SetActive(false);
        }
        else
        {
            PlaySounds(1);
            options.SetActive(true);
        }
    }

    public void AudioDefault()
    {
        PlaySounds(1);
        GetComponent<SettingManager>().MasterSlider.value = 1;
        GetComponent<SettingManager>().MusicSlider.value = 0.5f;
        GetComponent<SettingManager>().SFXSlider.value = 0.5f;
    }
    public void VideoDefault()
    {
        PlaySounds(1);

        // Each dropdown goes back to its first entry and the full-screen toggle is switched on.
        GetComponent<SettingManager>().AADrop.value = 0;
        GetComponent<SettingManager>().TexDrop.value = 0;
        GetComponent<SettingManager>().RezDrop.value = 0;
        GetComponent<SettingManager>().Screentoggle.isOn = true;
    }
    public void AudioBbutton()
    {

        PlaySounds(2);
        Audio.SetActive(false);
        options.SetActive(true);
    }
    public void VideoButton1()
    {
        PlaySounds(2);
        Video.SetActive(false);
        options.SetActive(true);
    }
    public void OptionsBack()
    {

        PlaySounds(2);
        options.SetActive(false);
        Main.SetActive(true);
    }
    public void PlayBack()
    {

        PlaySounds(2);
        playbuttons.SetActive(false);
        Main.SetActive(true);
    }
    public void CreditsBack()
    {

        PlaySounds(2);
        credit.SetActive(false);
        Main.SetActive(true);
    }

    public void PlaySounds(int v)
    {
        // For v of 1 the sound alternates across calls: the first plays Sounds[1] and sets toggle,
        // the next clears toggle and plays Sounds[3]. Any other v plays Sounds[v] directly, so
        // Sounds needs at least four entries.
        if (!toggle && v == 1)
        {
            toggle = !toggle;
        }
        else if (toggle && v == 1)
        {

            toggle = !toggle;
            v = 3;
        }
            if (Sounds[v])
        {
            Sounds[v].PlayOneShot(Sounds[v].clip);
        }
    }
    public void SureButton()
    {

        if (sure.activeInHierarchy)
        {
            sure.SetActive(false);
        }

        else
        {
            PlaySounds(1);
            sure.SetActive(true);
        }
    }
    public void AudioButton()
    {
        if (Main.activeInHierarchy)
        {
            Main.SetActive(false);
        }
        // options is hidden without a check; AudioBbutton undoes this by hiding Audio and
        // reopening options.
        options.SetActive(false);
        PlaySounds(1);
        Audio.SetActive(true);
    }
    public void VideoButton()
    {
        if (Main.activeInHierarchy)
        {
            Main.SetActive(false);
        }
        options.SetActive(false);
        PlaySounds(1);
        Video.SetActive(true);
    }

    public void StartButton()
    {
        PlaySounds(1);
        button.SetActive(true);
    }
    public void LoadFirstMenu()
    {
        PlaySounds(1);
        StartCoroutine(LoadAsyncScene("Menu"));
    }
    public void LoadSinglePlayer()
    {
        PlaySounds(1);
        StartCoroutine(LoadAsyncScene("TutorialGame"));
    }
    public void LoadOnline()
    {
        PlaySounds(1);
        StartCoroutine(LoadAsyncScene("Network"));
    }
    public void Exit()
    {
        Application.Quit();
    }
}
