/*
 * Switches the game's audio between menu, gameplay and result states and applies two saved volume
 * levels. Each state method puts one clip on a shared source and plays it, stops the other music
 * sources and the button source, and mutes or unmutes the two extra sources together with the
 * selected vehicle's audio and its PoliceLights. Volume is split into a sound group (levels,
 * button, the extra sources, the vehicle) and a music group (camera and panels sources). Each
 * group is saved in PlayerPrefs and mirrored onto a UI slider.
 */
using UnityEngine;

public class SoundController : GameElements {

    /// <summary>
    /// Scratch list that is fetched again on every use, so it follows selected_vehicle and the
    /// vehicle's current children.
    /// </summary>
    AudioSource[] audio_source;

    /// <summary>
    /// Applies saved or default volumes as the scene starts.
    /// </summary>
    void Start()
    {
        SetVolumeOfSounds();
        SetVolumeOfMusic();
    }

    public void PauseMenu()
    {
        game.model.sounds.PanelsSource.clip = game.model.sounds.PauseMenu;
        game.model.sounds.PanelsSource.Play();

        game.model.sounds.CameraSource.Stop();
        game.model.sounds.LevelsSource.Stop();

        game.model.sounds.OtherSource1.mute = true;
        game.model.sounds.OtherSource2.mute = true;

        game.model.sounds.ButtonSource.Stop();

        MutePlayer();
    }

    /// <summary>
    /// Of the state methods, only this one unmutes the extra sources and the vehicle; the menu and
    /// result states all mute them.
    /// </summary>
    public void GamePlay()
    {
        game.model.sounds.CameraSource.clip = game.model.sounds.GamePlay;
        game.model.sounds.CameraSource.Play();

        game.model.sounds.OtherSource1.mute = false;
        game.model.sounds.OtherSource2.mute = false;

        game.model.sounds.PanelsSource.Stop();
        game.model.sounds.LevelsSource.Stop();

        game.model.sounds.ButtonSource.Stop();

        UnmutePlayer();
    }

    public void ObjectiveMenu()
    {
        game.model.sounds.PanelsSource.clip = game.model.sounds.ObjectiveMenu;
        game.model.sounds.PanelsSource.Play();

        game.model.sounds.CameraSource.Stop();
        game.model.sounds.LevelsSource.Stop();

        game.model.sounds.OtherSource1.mute = true;
        game.model.sounds.OtherSource2.mute = true;

        game.model.sounds.ButtonSource.Stop();

        MutePlayer();
    }

    /// <summary>
    /// PlayOneShot lets rapid clicks overlap instead of restarting each other.
    /// </summary>
    public void ButtonClick()
    {
        game.model.sounds.ButtonSource.clip = game.model.sounds.ButtonClick;
        game.model.sounds.ButtonSource.PlayOneShot(game.model.sounds.ButtonSource.clip);
    }

    void SetPlayerVolume(float volume)
    {
        audio_source = game.model.general.player_vehicles[
                game.model.general.selected_vehicle].GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audio_source.Length; i++)
        {
            audio_source[i].volume = volume;
        }
    }

    /// <summary>
    /// The selected vehicle must carry a PoliceLights component; disabling it here and enabling it
    /// in UnmutePlayer ties it to the audio state.
    /// </summary>
    void MutePlayer()
    {
        audio_source = game.model.general.player_vehicles[
                game.model.general.selected_vehicle].GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audio_source.Length; i++)
        {
            audio_source[i].mute = true;
        }
        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<PoliceLights>().enabled = false;
    }

    void UnmutePlayer()
    {
        audio_source = game.model.general.player_vehicles[
                game.model.general.selected_vehicle].GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audio_source.Length; i++)
        {
            audio_source[i].mute = false;
        }
        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<PoliceLights>().enabled = true;
    }

    public void LevelComplete()
    {
        game.model.sounds.LevelsSource.clip = game.model.sounds.LevelComplete;
        game.model.sounds.LevelsSource.Play();

        game.model.sounds.CameraSource.Stop();
        game.model.sounds.PanelsSource.Stop();

        game.model.sounds.OtherSource1.mute = true;
        game.model.sounds.OtherSource2.mute = true;

        game.model.sounds.ButtonSource.Stop();

        MutePlayer();
    }

    public void LevelFail()
    {
        game.model.sounds.LevelsSource.clip = game.model.sounds.LevelFailed;
        game.model.sounds.LevelsSource.Play();

        game.model.sounds.CameraSource.Stop();
        game.model.sounds.PanelsSource.Stop();

        game.model.sounds.OtherSource1.mute = true;
        game.model.sounds.OtherSource2.mute = true;

        game.model.sounds.ButtonSource.Stop();

        MutePlayer();
    }

    /// <summary>
    /// Muted sources still play, so while a menu or result state is active these clips run
    /// silently.
    /// </summary>
    public void OtherSource1()
    {
        game.model.sounds.OtherSource1.clip = game.model.sounds.OtherClip1;
        game.model.sounds.OtherSource1.Play();
    }

    public void OtherSource2()
    {
        game.model.sounds.OtherSource2.clip = game.model.sounds.OtherClip2;
        game.model.sounds.OtherSource2.Play();
    }

    public void OtherSource2Stop()
    {
        game.model.sounds.OtherSource2.Stop();
    }

    /// <summary>
    /// The flag records that a choice now exists; the slider value is then saved and applied.
    /// </summary>
    public void onMusicVolumeChange()
    {
        PlayerPrefs.SetInt("StartMusicVolume", 1);
        PlayerPrefs.SetFloat("MusicVolume", game.model.ui.musics.value);
        SetVolumeOfMusic();
    }

    public void onSoundVolumeChange()
    {
        PlayerPrefs.SetInt("StartSoundVolume", 1);
        PlayerPrefs.SetFloat("SoundVolume", game.model.ui.sounds.value);
        SetVolumeOfSounds();
    }

    /// <summary>
    /// PlayerPrefs.GetFloat returns 0 for a missing key, so the flag tells a chosen silence apart
    /// from no choice, which falls back to 0.5. Example: a slider never moved gives 0.5; one moved
    /// to 0.2 gives 0.2 on every sound source and on the vehicle.
    /// </summary>
    public void SetVolumeOfSounds()
    {
        if (PlayerPrefs.GetInt("StartSoundVolume") == 1)
        {
            game.model.ui.sounds.value = PlayerPrefs.GetFloat("SoundVolume");

            game.model.sounds.LevelsSource.volume = PlayerPrefs.GetFloat("SoundVolume");
            game.model.sounds.ButtonSource.volume = PlayerPrefs.GetFloat("SoundVolume");
            game.model.sounds.OtherSource1.volume = PlayerPrefs.GetFloat("SoundVolume");
            game.model.sounds.OtherSource2.volume = PlayerPrefs.GetFloat("SoundVolume");
            SetPlayerVolume(PlayerPrefs.GetFloat("SoundVolume"));
        }
        else
        {
            game.model.ui.sounds.value = 0.5f;

            game.model.sounds.LevelsSource.volume = 0.5f;
            game.model.sounds.ButtonSource.volume = 0.5f;
            game.model.sounds.OtherSource1.volume = 0.5f;
            game.model.sounds.OtherSource2.volume = 0.5f;
            SetPlayerVolume(0.5f);
        }
    }

    /// <summary>
    /// Same scheme for music, applied only to the camera and panels sources.
    /// </summary>
    public void SetVolumeOfMusic()
    {
        if (PlayerPrefs.GetInt("StartMusicVolume") == 1)
        {
            game.model.ui.musics.value = PlayerPrefs.GetFloat("MusicVolume");
            game.model.sounds.CameraSource.volume = PlayerPrefs.GetFloat("MusicVolume");
            game.model.sounds.PanelsSource.volume = PlayerPrefs.GetFloat("MusicVolume");

        }
        else
        {
            game.model.ui.musics.value = 0.5f;
            game.model.sounds.CameraSource.volume = 0.5f;
            game.model.sounds.PanelsSource.volume = 0.5f;
        }
    }
}
