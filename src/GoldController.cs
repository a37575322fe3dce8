/*
 * Machine controller whose only change is the second ancient spin track.
 */
using UnityEngine;

public class GoldController : Controller
{
	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.AncientSpin2);
	}
}
