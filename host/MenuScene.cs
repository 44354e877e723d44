// Scene 0 "Menu": GameMenus and SettingManager on "Menu" with the panels, buttons and settings controls they use,
// and "SFX" whose children are the menu sounds, music last (SettingManager.LoadSounds reads it so); a backdrop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    public static void Build()
    {
        // The sound children are made in this order, so Theme is the fourth and last child of SFX.
        var sfx = B.Root("SFX");
        AudioSource open = B.Sound(sfx, "Open"), close = B.Sound(sfx, "Close"), open2 = B.Sound(sfx, "Open2"), music = B.Sound(sfx, "Theme");
        music.loop = true;

        var root = B.Root("Menu");
        root.AddComponent<Canvas>();
        var m = root.AddComponent<GameMenus>();
        var s = root.AddComponent<SettingManager>();
        // GameMenus gets music first, which differs from the children's order under SFX.
        m.Sounds = new[] { music, open, close, open2 };
        // SettingManager gets the SFX object and reads its child sources from it.
        s.sounds = sfx;

        // MainPanel is the only panel built active; the local Panel helper hides the rest by
        // default.
        m.Main = Panel(root, "MainPanel", "Main Menu", true);
        B.Button(m.Main, "Play", m, "PlayButton");
        B.Button(m.Main, "Options", m, "OptionsButton");
        B.Button(m.Main, "Credits", m, "CreditsButton");
        // Quit and No both call SureButton.
        B.Button(m.Main, "Quit", m, "SureButton");
        B.Button(m.Main, "Start", m, "StartButton");

        m.button = Panel(root, "StartPanel", "Start");
        B.Button(m.button, "Main Menu", m, "LoadFirstMenu");

        m.sure = Panel(root, "SurePanel", "Are you sure?");
        B.Button(m.sure, "Yes", m, "Exit");
        B.Button(m.sure, "No", m, "SureButton");

        m.playbuttons = Panel(root, "PlayPanel", "Play");
        B.Button(m.playbuttons, "Single Player", m, "LoadSinglePlayer");
        B.Button(m.playbuttons, "Online", m, "LoadOnline");
        B.Button(m.playbuttons, "Back", m, "PlayBack");

        m.options = Panel(root, "OptionsPanel", "Options");
        B.Button(m.options, "Audio", m, "AudioButton");
        B.Button(m.options, "Video", m, "VideoButton");
        // Save and Load call SettingManager, not GameMenus.
        B.Button(m.options, "Save", s, "SAVE");
        B.Button(m.options, "Load", s, "Load");
        B.Button(m.options, "Back", m, "OptionsBack");

        m.credit = Panel(root, "CreditsPanel", "Credits");
        B.Button(m.credit, "Back", m, "CreditsBack");

        m.Audio = Panel(root, "AudioPanel", "Audio");
        m.audioP = B.Go("AudioSettings", m.Audio);
        // Volumes start at 1; gamma below starts at 0.5.
        s.MasterSlider = Slide(m.audioP, "Master", 1);
        s.MusicSlider = Slide(m.audioP, "Music", 1);
        s.SFXSlider = Slide(m.audioP, "SFXVolume", 1);
        B.Button(m.Audio, "Default", m, "AudioDefault");
        B.Button(m.Audio, "Back", m, "AudioBbutton");

        m.Video = Panel(root, "VideoPanel", "Video");
        m.vidoeP = B.Go("VideoSettings", m.Video);
        s.Screentoggle = Control<Toggle>(m.vidoeP, "Fullscreen");
        s.Screentoggle.isOn = true;
        // Resolution gets no options: the empty params array becomes an empty option list.
        s.RezDrop = Drop(m.vidoeP, "Resolution");
        s.TexDrop = Drop(m.vidoeP, "TextureQuality", "Full", "Half", "Quarter", "Eighth");
        s.AADrop = Drop(m.vidoeP, "Anti-aliasing", "Off", "2x", "4x", "8x");
        s.gammaSldier = Slide(m.vidoeP, "Gamma", 0.5f);
        B.Button(m.Video, "Default", m, "VideoDefault");
        B.Button(m.Video, "Back", m, "VideoButton1");
        // The backdrop is built before Finish, so its roots wake with the menu. Finish activates
        // them in the order they were made: SFX, Menu, then the backdrop roots.
        Backdrop();
        B.Finish();
    }

    // Behind the menu: the drifting camera, the orbiting sun, the storm's fly camera over the ground and the storm
    // effect that plays backwards (J28's world scripts).
    static void Backdrop()
    {
        var cam = B.Root("MenuCamera", new Vector3(0, 6, -20));
        cam.AddComponent<Camera>();
        cam.AddComponent<CamMov>();
        var sun = B.Root("Sun");
        sun.AddComponent<Light>();
        sun.AddComponent<LightOrbit>().spd = 40;
        // A 400 × 1 × 400 collider serves as ground, with no mesh.
        B.Root("Ground").AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        B.Root("StormCamera", new Vector3(0, 2.5f, 0)).AddComponent<StormVFXTerrainDemoCamera>();
        var storm = B.Root("Storm", new Vector3(0, 10, 30));
        B.Go("Clouds", storm).AddComponent<ParticleSystem>();
        // The rewind script sits on the Storm root, and its particle system sits on the child
        // Clouds.
        storm.AddComponent<RewindParticleSystemSuperSimple>();
    }

    /// <summary>
    /// Unlike B.Panel, this helper hides the panel by default and adds a Title text for `show`.
    /// </summary>
    static GameObject Panel(GameObject parent, string name, string title, bool active = false)
    {
        var p = B.Panel(parent, name, active);
        B.Text(p, "Title", title);
        return p;
    }

    /// <summary>
    /// The control and its Label child share one object, and the label shows the control's name.
    /// </summary>
    static T Control<T>(GameObject parent, string name) where T : Component
    {
        var g = B.Go(name, parent);
        B.Text(g, "Label", name);
        return g.AddComponent<T>();
    }

    static Slider Slide(GameObject parent, string name, float value)
    {
        var sl = Control<Slider>(parent, name);
        sl.value = value;
        return sl;
    }

    /// <summary>
    /// Adds a Caption child as the dropdown's caption text, then adds the options in the order
    /// given.
    /// </summary>
    static Dropdown Drop(GameObject parent, string name, params string[] options)
    {
        var d = Control<Dropdown>(parent, name);
        d.captionText = B.Text(d.gameObject, "Caption");
        d.AddOptions(new List<string>(options));
        return d;
    }
}
