/*
 * Drives the main menu through Host commands as a player would. It checks which panels show, which
 * scenes load, how many times each menu sound has played, and how the settings controls change
 * screen, quality and audio values. It also checks that those settings survive a save and a fresh
 * launch. Each test starts from a new Menu scene through Play.Scene. Plays, Get and Volume read
 * state back by object path.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Play counts of the menu's sounds, in the order GameMenus holds them; index 0 already has one
    /// play once the menu scene is up.
    /// </summary>
    static int[] Plays() => GameMenus.Instance.Sounds.Select(s => s.Plays).ToArray();
    static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    /// <summary>
    /// Reads the volume of the AudioSource named sound under the SFX object, as the settings
    /// sliders leave it.
    /// </summary>
    static float Volume(string sound) => Get<AudioSource>("SFX/" + sound).volume;

    [Fact]
    public void J1_MenuButtonsTogglePanelsAndAlternateOpenSounds()
    {
        Play.Scene("Menu");
        Assert.Equal(new[] { 1, 0, 0, 0 }, Plays());
        Host.Run("click Play");
        Assert.Contains("Title: Play\nText: Single Player", Host.Show());
        // Opening a panel hides the main one, so it is no longer found.
        Assert.Null(Host.Find("MainPanel"));
        Host.Run("click PlayPanel/Back");
        Host.Run("click Credits");
        Assert.Contains("Title: Credits", Host.Show());
        Host.Run("click CreditsPanel/Back");
        Host.Run("click Options");
        Host.Run("click Audio");
        Assert.Contains("Label: Master", Host.Show());
        Host.Run("click AudioPanel/Back");
        Host.Run("click Video");
        Assert.Contains("Label: Resolution", Host.Show());
        Host.Run("click VideoPanel/Back");
        Host.Run("click OptionsPanel/Back");
        Host.Run("click Quit");
        Assert.Contains("Title: Are you sure?", Host.Show());
        Host.Run("click No");
        Assert.Null(Host.Find("SurePanel"));
        Host.Run("click Start");
        // Start is the seventh open: the seven split four to sound 1 and three to sound 3, and the
        // five Backs give sound 2 five plays, hence 1, 4, 5, 3 below.
        Assert.Contains("Title: Start", Host.Show());
        // Opens (Play, Credits, Options, Audio, Video, Quit, Start) alternate sounds 1 and 3; Backs play 2.
        Assert.Equal(new[] { 1, 4, 5, 3 }, Plays());
        // The Start panel also shows Main Menu, the entry the disconnect test clicks to return to
        // this scene.
        Assert.Contains("Title: Main Menu", Host.Show());
    }

    [Fact]
    public void J2_MenuButtonsLoadTheirSceneAndYesQuits()
    {
        Play.Scene("Menu");
        Host.Run("click Play");
        Host.Run("click Single Player");
        // Five frames let the scene load finish before the active scene is read.
        Host.Frames(5);
        Assert.Equal("TutorialGame", SceneManager.GetActiveScene().name);
        Play.Scene("Menu");
        Host.Run("click Play");
        Host.Run("click Online");
        Host.Frames(5);
        Assert.Equal("Network", SceneManager.GetActiveScene().name);
        Play.Scene("Menu");
        Host.Run("click Quit");
        Host.Run("click Yes");
        // Yes on the quit prompt is seen through Engine.QuitRequested rather than an ended
        // process.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void J2_MainMenuDisconnectsFromPhotonAfterTheLoad()
    {
        Play.Scene("Menu");
        // A real connection first, so the later false shows that going back to the menu
        // disconnected it.
        PhotonNetwork.ConnectUsingSettings();
        Host.Frames(2);
        Assert.True(PhotonNetwork.IsConnected);
        Host.Run("click Start");
        Host.Run("click Main Menu");
        Host.Frames(5);
        Assert.False(PhotonNetwork.IsConnected);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Exactly one GameMenus exists after the menu scene loads again.
        Assert.Single(Object.FindObjectsOfType<GameMenus>());
    }

    [Fact]
    public void J3_SettingsApplyResetSaveAndLoad()
    {
        Play.Scene("Menu");
        Host.Run("click Options");
        Host.Run("click Video");
        Assert.Equal(3, Get<Dropdown>("Resolution").options.Count);
        var settings = Object.FindObjectOfType<SettingManager>();
        // Re-enabling SettingManager runs its enable step again; the dropdown still holds 3
        // entries, so the resolutions are not appended a second time, which would give 6.
        settings.enabled = false;
        settings.enabled = true;
        Assert.Equal(3, Get<Dropdown>("Resolution").options.Count);
        Get<Toggle>("Fullscreen").isOn = false;
        Get<Dropdown>("Resolution").value = 1;
        Get<Dropdown>("TextureQuality").value = 2;
        Get<Dropdown>("Anti-aliasing").value = 3;
        // Each control applies at once: resolution entry 1 gives 1600 by 900, texture entry 2 a
        // masterTextureLimit of 2, and anti-aliasing entry 3 eight samples.
        Assert.Equal((false, 1600, 900, 2, 8), (Screen.fullScreen, Screen.width, Screen.height, QualitySettings.masterTextureLimit, QualitySettings.antiAliasing));
        Assert.Equal("1600 x 900 @ 60Hz", Host.Find("Resolution/Caption").GetComponent<Text>().text);
        Host.Run("click VideoPanel/Back");
        Host.Run("click Audio");
        Get<Slider>("Master").value = 0.8f;
        Assert.Equal((0.8f, 0.8f), (Volume("Theme"), Volume("Open")));
        // Channel sliders replace the master value rather than scale it: Theme goes to 0.3, not
        // 0.8 × 0.3 = 0.24, and both Open sounds go to 0.6.
        Get<Slider>("Music").value = 0.3f;
        Get<Slider>("SFXVolume").value = 0.6f;
        Assert.Equal((0.3f, 0.6f, 0.6f), (Volume("Theme"), Volume("Open"), Volume("Open2")));
        Host.Run("click AudioPanel/Back");
        // Save stores the tweaked values here, before either Default runs, so the later Load gets
        // these and not the defaults.
        Host.Run("click Save");
        Host.Run("click Audio");
        Host.Run("click AudioPanel/Default");
        Assert.Equal((1f, 0.5f, 0.5f), (Get<Slider>("Master").value, Volume("Theme"), Volume("Close")));
        Host.Run("click AudioPanel/Back");
        Host.Run("click Video");
        Host.Run("click VideoPanel/Default");
        // Video defaults are fullscreen, 1280 wide, full texture resolution (limit 0) and
        // anti-aliasing 1.
        Assert.Equal((true, 1280, 0, 1), (Screen.fullScreen, Screen.width, QualitySettings.masterTextureLimit, QualitySettings.antiAliasing));

        // A new launch: the controls start at their defaults until Load restores the saved ones.
        PlayerPrefs.Reload();
        Play.Scene("Menu");
        Host.Run("click Options");
        // Load is clicked in the Options panel before Video opens, so the controls below already
        // show the loaded values.
        Host.Run("click Load");
        Host.Run("click Video");
        Assert.Equal((false, 1, 2, 3), (Get<Toggle>("Fullscreen").isOn, Get<Dropdown>("Resolution").value, Get<Dropdown>("TextureQuality").value, Get<Dropdown>("Anti-aliasing").value));
        Assert.Equal((false, 1600, 2, 8), (Screen.fullScreen, Screen.width, QualitySettings.masterTextureLimit, QualitySettings.antiAliasing));
        Assert.Equal((0.3f, 0.6f), (Volume("Theme"), Volume("Open")));
    }
}
