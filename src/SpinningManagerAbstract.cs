/*
 * This is the base for reel-spinning strategies. ReelSpinningManager creates a cascading or strip
 * subclass and forwards spin, stop, outcome and payline events to it. It clears the spinning flag
 * once CheckSpinCompleted returns true. The canStop and underSpin arrays hold per-reel state
 * indexed by reel.
 */
using UnityEngine;
[System.Serializable]
public abstract class SpinningManagerAbstract{		//Just an abstract class

	public PaylineGeneration paylineGenerator;	
	public PoolManager pool;		//Pool scrip reference...
	public bool[] canStop;
    public bool[] underSpin { get; protected set; }
	public static bool[] initialSpinCompleted;
	protected bool generatingPaylines;
	public bool spinning;
	public abstract void Initialize();
	public abstract void InitializeIndividualReels (ReelSpinningManager manager);
	public abstract void StartSpin (ReelSpinningManager spinningManager);
    public abstract void StopSpin(int reelNumber);
    public abstract void SetOutcome (ReelSpinningManager spinningManager);
    public abstract void SetFreeSpinMode();
    public abstract void SetAutoSpinMode();
    public abstract void SetNormalSpin();
    public abstract void SingleReelSpinStopped (int reelNumber);
	public abstract bool CheckSpinCompleted ();
	public abstract void ShowPaylines ();
	public abstract void HidePaylines ();
}
