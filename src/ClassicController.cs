/*
 * Classic machine controller that only changes the reel spin music.
 */
using UnityEngine;


public class ClassicController : Controller
{
	#region Spinner Controller

	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.AncientSpin);
	}
}
	#endregion
