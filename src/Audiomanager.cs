/*
 * Central sound player: inspector arrays that pair clips with SFX or Music enum values are loaded
 * into lookup dictionaries in Awake. Awake also publishes the instance through the static Audio
 * field and applies the player's saved mute settings. Callers play or stop clips by enum value,
 * and a set of headline effects goes to a separate loud source that also silences ordinary
 * effects. The slot helpers pick clips by the current GameController machine type and alternate
 * between two clips per machine through toggle flags. CompleteReelSoundStop stops both candidate
 * reel tracks after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region Clasess
/// <summary>
/// Inspector pairing of a sound-effect clip with its SFX key; Awake copies each pair into the
/// effect dictionary.
/// </summary>
[System.Serializable]

public class SFXItem       // SFX item  for SFX Clips and SFXTag
{
    public AudioClip _audioClip;

    public SFX _sfx;
}

/// <summary>
/// Inspector pairing of a music clip with its Music key, copied into the music dictionary by Awake.
/// </summary>
[System.Serializable]
public class MusicItem     // Music item  for Music Clips and Music Tag
{
    public AudioClip _audioMusic;

    public Music _music;
}

#endregion Clasess

public class Audiomanager : MonoBehaviour
{
    #region Varriables
    /// <summary>
    /// Keys must be unique, because Dictionary.Add in Awake throws on a repeated SFX value; a key
    /// missing from _sfxitems makes PlaySfx and StopSfx throw KeyNotFoundException.
    /// </summary>
    Dictionary<SFX, AudioClip> audioClipDictionary = new Dictionary<SFX, AudioClip>();     // dictionary for sound effects using item clasess for key value pairs
    /// <summary>
    /// The same uniqueness and lookup rules apply to the Music keys used by PlayMusic and
    /// StopMusic.
    /// </summary>
    Dictionary<Music, AudioClip> audioMusicDictionary = new Dictionary<Music, AudioClip>();  // // dictionary for musics using item clasess for key value pairs
    public SFXItem[] _sfxitems;        //Array of Sfx items
    public MusicItem[] _musicItems;   //Array of Music  items
    #endregion Varriables
    private void Awake()
    {
        foreach (SFXItem item in _sfxitems)
        {
            audioClipDictionary.Add(item._sfx, item._audioClip);  // Adding in Dictionary
        }
        foreach (MusicItem item in _musicItems)
        {
            audioMusicDictionary.Add(item._music, item._audioMusic);  // Adding in Dictionary
        }
        
        // Audio is assigned only here, so the static accessor is null until this component's Awake
        // has run, and a later Awake on another instance overwrites it.
        Audio = this;
          // Mute flags follow the stored player preferences, and the loud source takes the same
          // setting as ordinary effects.
          _musicAudioSource.mute = !Game.SlotGame.Server.PlayerLocalData.Music;
          _sfxAudioSource.mute = !Game.SlotGame.Server.PlayerLocalData.Sfx;
          _sfxLoudVolAudioSource.mute = _sfxAudioSource.mute;
    }

    #region SFX Sound Effects
    public static Audiomanager Audio;       //Selling variable for Static
    public AudioSource _sfxAudioSource, _musicAudioSource, _sfxLoudVolAudioSource;  // Audiosources 

    public bool isDoubleClickOnSpin = false;

    public void PlaySfx(SFX _sfx)
    {
        // Eight headline effects (the three win levels, congratulations, the deal, four or five of
        // a kind and the welcome) go to the loud source and cut off whatever the ordinary effect
        // source is playing.
        if(_sfx == SFX.BigWin|| _sfx == SFX.MegaWin || _sfx == SFX.UltimateWin || _sfx == SFX.Congrats || _sfx == SFX.AwesomeDeal || _sfx == SFX.FourOfKind || _sfx == SFX.FiveOfKind || _sfx==SFX.WelcomeToSlot)
        {
            _sfxLoudVolAudioSource.PlayOneShot(audioClipDictionary[_sfx]);
            _sfxAudioSource.Stop();
            // Music is stopped as well, except in scene build index 1, where it keeps playing
            // under the headline effect.
            if(Application.loadedLevel != 1)
            {
                _musicAudioSource.Stop();
            }
        }
        else
        _sfxAudioSource.PlayOneShot(audioClipDictionary[_sfx]);
    }

    /// <summary>
    /// Assigns the clip for the given key before stopping the one shared effect source, so the key
    /// must be registered.
    /// </summary>
    public void StopSfx(SFX _sfx)    //use to stop sound
    {
        _sfxAudioSource.clip = audioClipDictionary[_sfx];
        _sfxAudioSource.Stop();
    }
    #endregion

    #region Music

    /// <summary>
    /// All music plays through one source, so starting a track replaces whatever track was on it.
    /// </summary>
    public void PlayMusic(Music _music)
    {
        _musicAudioSource.clip = audioMusicDictionary[_music];
        _musicAudioSource.Play();
    }

    /// <summary>
    /// The clip is swapped before Stop, so calling this with any registered Music value stops the
    /// single music source, not only the named track.
    /// </summary>
    public void StopMusic(Music _music)     //use to stop music
    {
        _musicAudioSource.clip = audioMusicDictionary[_music];
        _musicAudioSource.Stop();
    }

    /// <summary>
    /// Stops the music source once for each registered track; the later calls only reassign the
    /// clip, which leaves the clip of the last enumerated key assigned.
    /// </summary>
    public void OnMusicMute()
    {
        foreach(Music _music in audioMusicDictionary.Keys)
        {
            StopMusic(_music);
        }
    }
    #endregion
    /// <summary>
    /// Toggle used by symbolMactchingSound for all machine types, so successive matching sounds
    /// alternate between the machine's two clips; the Gems branch leaves it unchanged.
    /// </summary>
    bool isAlreadyPlayed;
    /// <summary>
    /// Separate toggle for ReelSoundPlay, so reel music alternates independently of symbol sounds.
    /// </summary>
    bool isAlreadyPlayedMusic;

    /// <summary>
    /// Must be started with StartCoroutine; after time seconds it stops the tracks that
    /// ReelSoundPlay may have chosen for the current machine, and machine types not listed keep
    /// their music.
    /// </summary>
    public IEnumerator CompleteReelSoundStop(float time)
    {
        yield return new WaitForSeconds(time);

        // The machine groups and track pairs here match those in ReelSoundPlay; a machine added
        // there without a matching branch here is never stopped by this coroutine.
        if (GameController.ControllerInstance.MachineType == MachineType.IndianRichSpirit || GameController.ControllerInstance.MachineType == MachineType.Mayan || GameController.ControllerInstance.MachineType == MachineType.Cleopatra || GameController.ControllerInstance.MachineType == MachineType.Pirate || GameController.ControllerInstance.MachineType == MachineType.Gold || GameController.ControllerInstance.MachineType == MachineType.Gladiator)
        {
            // Calls go through the static Audio instance rather than this one, so they reach
            // whichever component last ran Awake.
            Audiomanager.Audio.StopMusic(Music.FairySpin);
            Audiomanager.Audio.StopMusic(Music.FairySpin2);
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.WildSafari || GameController.ControllerInstance.MachineType == MachineType.KillerCats || GameController.ControllerInstance.MachineType == MachineType.JungleMadness)
        {
            Audiomanager.Audio.StopMusic(Music.FairySpin);
            Audiomanager.Audio.StopMusic(Music.NormalSpin3);
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Fairy || GameController.ControllerInstance.MachineType == MachineType.Atlantis || GameController.ControllerInstance.MachineType == MachineType.Geisha || GameController.ControllerInstance.MachineType == MachineType.Unicorn)
        {
            Audiomanager.Audio.StopMusic(Music.FairySpin2);
            Audiomanager.Audio.StopMusic(Music.FairySpin3);
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Gems)
        {
            Audiomanager.Audio.StopMusic(Music.Cascade4);
            Audiomanager.Audio.StopMusic(Music.FairySpin3);
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Vampire)
        {
            Audiomanager.Audio.StopMusic(Music.FairySpin);
            Audiomanager.Audio.StopMusic(Music.HorrorSpin2);
        }
    }



    /// <summary>
    /// Plays the win sound for a matched symbol; Fairy, Atlantis, Geisha and Unicorn share the
    /// first group here, unlike their grouping in the reel methods.
    /// </summary>
    public  void symbolMactchingSound()
    {
        if (GameController.ControllerInstance.MachineType == MachineType.IndianRichSpirit || GameController.ControllerInstance.MachineType == MachineType.Mayan || GameController.ControllerInstance.MachineType == MachineType.Cleopatra || GameController.ControllerInstance.MachineType == MachineType.Pirate || GameController.ControllerInstance.MachineType == MachineType.Gold || GameController.ControllerInstance.MachineType == MachineType.Gladiator || GameController.ControllerInstance.MachineType == MachineType.Fairy || GameController.ControllerInstance.MachineType == MachineType.Atlantis || GameController.ControllerInstance.MachineType == MachineType.Geisha || GameController.ControllerInstance.MachineType == MachineType.Unicorn)
        {
            // The first call plays MagicalSymbol1 and sets the flag, and the next plays
            // MagicSymbol2 and clears it, so calls alternate.
            if (!isAlreadyPlayed)
            {
                Audiomanager.Audio.PlaySfx(SFX.MagicalSymbol1);
                isAlreadyPlayed = true;
            }
            else
            {
                Audiomanager.Audio.PlaySfx(SFX.MagicSymbol2);
                isAlreadyPlayed = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Gems)
        {
                // Gems always plays the same cascade effect and leaves the toggle alone, so the
                // next call on another machine continues from the earlier state.
                Audiomanager.Audio.PlaySfx(SFX.CascadeFall2);
               
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Vampire)
        {
            if (!isAlreadyPlayed)
            {
                Audiomanager.Audio.PlaySfx(SFX.HorrorSymbol2);
                isAlreadyPlayed = true;
            }
            else
            {
                Audiomanager.Audio.PlaySfx(SFX.HorroSymbol5);
                isAlreadyPlayed = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.WildSafari || GameController.ControllerInstance.MachineType == MachineType.KillerCats || GameController.ControllerInstance.MachineType == MachineType.JungleMadness)
        {
            // Safari-style machines alternate between the lower-symbol win and the jungle win
            // effect.
            if(!isAlreadyPlayed)
            {
                Audiomanager.Audio.PlaySfx(SFX.LowerSymbolWin_Safari);
                isAlreadyPlayed = true;
            }
            else
            {
                Audiomanager.Audio.PlaySfx(SFX.AnyJungleWin);
                isAlreadyPlayed = false;
            }
        }
    }

    /// <summary>
    /// Starts the reel-spin music for the current machine and alternates between two tracks on each
    /// call; for example, Gems plays Cascade4, then FairySpin3, then Cascade4 again. Machine types
    /// outside these groups get no music.
    /// </summary>
    public void ReelSoundPlay()
    {
        if (GameController.ControllerInstance.MachineType == MachineType.IndianRichSpirit || GameController.ControllerInstance.MachineType == MachineType.Mayan || GameController.ControllerInstance.MachineType == MachineType.Cleopatra || GameController.ControllerInstance.MachineType == MachineType.Pirate || GameController.ControllerInstance.MachineType == MachineType.Gold || GameController.ControllerInstance.MachineType == MachineType.Gladiator)
        {
            if (!isAlreadyPlayedMusic)
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin);
                isAlreadyPlayedMusic = true;
            }
            else
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin2);
                isAlreadyPlayedMusic = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.WildSafari || GameController.ControllerInstance.MachineType == MachineType.KillerCats || GameController.ControllerInstance.MachineType == MachineType.JungleMadness)
        {
            if (!isAlreadyPlayedMusic)
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin);
                isAlreadyPlayedMusic = true;
            }
            else
            {
                Audiomanager.Audio.PlayMusic(Music.NormalSpin3);
                isAlreadyPlayedMusic = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Fairy || GameController.ControllerInstance.MachineType == MachineType.Atlantis || GameController.ControllerInstance.MachineType == MachineType.Geisha || GameController.ControllerInstance.MachineType == MachineType.Unicorn)
        {
            if (!isAlreadyPlayedMusic)
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin2);
                isAlreadyPlayedMusic = true;
            }
            else
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin3);
                isAlreadyPlayedMusic = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Gems)
        {
            if (!isAlreadyPlayedMusic)
            {
                Audiomanager.Audio.PlayMusic(Music.Cascade4);
                isAlreadyPlayedMusic = true;
            }
            else
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin3);
                isAlreadyPlayedMusic = false;
            }
        }
        else if (GameController.ControllerInstance.MachineType == MachineType.Vampire)
        {
            // Vampire alternates FairySpin with HorrorSpin2, the same pair that
            // CompleteReelSoundStop later stops.
            if (!isAlreadyPlayedMusic)
            {
                Audiomanager.Audio.PlayMusic(Music.FairySpin);
                isAlreadyPlayedMusic = true;
            }
            else
            {
                Audiomanager.Audio.PlayMusic(Music.HorrorSpin2);
                isAlreadyPlayedMusic = false;
            }
        }
    }
}
