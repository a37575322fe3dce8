/*
 * Controller whose only change to the base is playing NormalSpin3 music for reel spins.
 */
using static Audiomanager;


using UnityEngine;

public class KillerCatsController : Controller
{
    protected override void PlayReelSound()
    {
        Audio.PlayMusic(Music.NormalSpin3);
    }
}
