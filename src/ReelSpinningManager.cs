using UnityEngine;

/// <summary>
/// Lays out visible symbol positions and forwards spin events to the chosen spinning manager.
/// </summary>
public class ReelSpinningManager : MonoBehaviour {

	/// <summary>
	/// The spinning manager.
	/// </summary>
	public SpinningManagerAbstract manager; 
	/// <summary>
	/// The symbol prefabs.
	/// </summary>
	public GameObject[] symbolPrefabs;
	public GameObject xpSymbolPrefab;
	public GameObject splitSymbolPrefab;
	public GameObject spriteSymbol;
	public int symbolCount;						//Number of symbols for each reel
	public static float gap;					//The vertical distance between each symbol (all of them have the same height)
	public static float timeStep;
	public static float duration;
	public float gapY;
	public float scale;
	public float gapX;						    //The horizontal distance between each reel (all of them are at the same vertical level)
	public static float s_scale;
	public float reelParentY;	
	public static int gapMargin;

	public static int minimumSteps;			
	//All the positions of the symbols...
	//...They are enumerated with a vertical line . For example the symbol in (w: 2, h:3) is 'vSPositions[3 + rowCount * 2]'
	public static Vector3[] visibleSymbolsPosition;	

	//All of the reels
	Transform[] reels;		//One parent object for each reel...
	//...they are all under a 'ReelContainer' object
	Transform reelContainer;				

	void Start () {
		// Registers itself before setup so the controller can reach it from later events.
		GameController.ControllerInstance.spinningManager = this;
		reels = new Transform[Model.Machine.SlotMachineBase.columnCount];										//Create all the parents of the reels

		reelContainer = transform.parent.Find("ReelContainer");														//Look for the reel container
		for (int idx = 0; idx < Model.Machine.SlotMachineBase.columnCount; idx++) {
			reels[idx] = reelContainer.Find("Reel" + (idx + 1));		//We set each reel in position...
		}

		Application.targetFrameRate = 45;															//Change framerate to 45 (optimization)

		//Chose a manager...
		if(Model.Machine.SlotMachineBase.isCascading)
			manager = new SpinningManagerCascading();
		else
			manager = new SpinningManagerStrips();
		// The manager is chosen and initialized before positions and reels are built, since
		// InitializeIndividualReels calls into it.
		manager.Initialize();

		//Set every parameters...
		SetupReelSpinningVariables ();															//This functions declare some variables of the whole system...
		// Must follow SetupReelSpinningVariables because the vertical layout uses the static gap.
		GetSymbolPositions ();														//Get all the positions ...
		InitializeIndividualReels ();												//Initialize every reels
		
		// The Fairy machine raises ReelLoaded elsewhere, so it is skipped here.
		if(GameController.ControllerInstance.MachineType != MachineType.Fairy)
			EventManager.ReelLoaded ();											//Once everything is loaded it calls an event
	}

	/// <summary>
	/// Subscriptions pair with OnDisable so a disabled manager receives no spin events.
	/// </summary>
	void OnEnable(){
		EventManager.StartSpinEvent += StartSpin;
		EventManager.StopSingleSpinEvent += StopSpin;
		EventManager.SpinMathProcessEvent += SetOutcome;
		EventManager.SingleReelStoppedEvent += SingleReelSpinStopped;
		EventManager.ShowPaylinesEvent += ShowPaylines;
		EventManager.HidePaylinesEvent += HidePaylines;
	}

	void OnDisable(){
		EventManager.StartSpinEvent -= StartSpin;
		EventManager.StopSingleSpinEvent -= StopSpin;
		EventManager.SpinMathProcessEvent -= SetOutcome;
		EventManager.SingleReelStoppedEvent -= SingleReelSpinStopped;
		EventManager.ShowPaylinesEvent -= ShowPaylines;
		EventManager.HidePaylinesEvent -= HidePaylines;
	}

	/// <summary>
	/// Initializes the individual reels.
	/// </summary>
	void InitializeIndividualReels(){
		manager.InitializeIndividualReels(this);
	}

	/// <summary>
	/// Setups the reel spinning variables.
	/// </summary>
	void SetupReelSpinningVariables (){
		gap = gapY;								//Set the space between symbols
		s_scale = scale;								//Set the scale of the symbols
		timeStep = 1.0f;								//Define the time

		duration = 0.055f;							//How long the symbol will move from one place to another

		// Spinning managers read these statics, so they must be set before
		// InitializeIndividualReels.
		minimumSteps = 10;
		gapMargin = 10;
	}
		
	/// <summary>
	/// Gets the symbol positions.
	/// </summary>
	void GetSymbolPositions () {
		int winSymbols = Model.Machine.SlotMachineBase.rowCount;
		int winReels = Model.Machine.SlotMachineBase.columnCount;
		
		visibleSymbolsPosition = new Vector3[winSymbols * winReels];			    //We reserve the memory position for the positions of the symbols

		float initialPositionWidth = 0;
		float initialPositionHeight = 0;
		
		//Calculate the width of the first position depending of how many reels are
		//For odd numbers the origin is in the middle (parentPosition)
		//For even numbers the origin is at 0.5f*gap aprox from middle position (parentposition)
		if (winReels % 2 == 0)
			initialPositionWidth = (((float)winReels / 2)-1 + 0.5f) * gapX - reelContainer.localPosition.x;
		else
			initialPositionWidth = (((float)(winReels-1) / 2)) * gapX - reelContainer.localPosition.x;

		//First position of the any reel will be half up
		if (winSymbols % 2 == 0)
			initialPositionHeight = (((float)winSymbols / 2)-1 + 0.5f) * gap + reelContainer.localPosition.y;
		else
			initialPositionHeight = (((float)(winSymbols - 1) / 2)) * gap + reelContainer.localPosition.y;
		//...of the height...

		float width = initialPositionWidth;																			//This will declare the actual width position
		// Positions are stored column by column: reel w, row h lands at h + rowCount*w.
		for (int w=0; w < winReels; w++) {																			//Each reel is enumerated with a vertical line /
			float height = initialPositionHeight + reels[w].localPosition.y;											//This will declare the actual height position

			for (int h=0; h < winSymbols; h++) {																		//This will calculate each position in each reel
				// Width is negated so reel 0 lands on the left; both axes are multiplied by scale
				// after the offsets are applied.
				visibleSymbolsPosition[h + winSymbols * w] = new Vector3(-width*scale, height*scale, 0);
				height -= gap;
				
			}
			width -= gapX;
		}
	}

	void FixedUpdate () {
		// Raises ReelSpinningStopped once per spin because spinning is cleared first.
		if (manager.spinning && CheckSpinCompleted()) {
			manager.spinning = false;
			EventManager.ReelSpinningStopped ();
		}
	}

	/// <summary>
	/// Starts the spin.
	/// </summary>
	void StartSpin () {
		manager.StartSpin(this);
	}

	/// <summary>
	/// Stops the spin.
	/// </summary>
	/// <param name="args">Arguments.</param>
	void StopSpin (object args) {
		// Event args arrive boxed, so the reel number is unboxed to int here.
		int reelNumber = (int)args;
		manager.StopSpin(reelNumber);
	}
	
	/// <summary>
	/// Sets the outcome.
	/// </summary>
	void SetOutcome () {
		manager.SetOutcome(this);
	}

	/// <summary>
	/// Sets the free spin mode.
	/// </summary>
	public void SetFreeSpinMode () {
		manager.SetFreeSpinMode();
	}

	/// <summary>
	/// Sets the auto spin mode.
	/// </summary>
	public void SetAutoSpinMode () {
		manager.SetAutoSpinMode();
	}

	/// <summary>
	/// Sets the normal spin.
	/// </summary>
	public void SetNormalSpin () {
		manager.SetNormalSpin();
	}

	/// <summary>
	/// Singles the reel spin stopped.
	/// </summary>
	void SingleReelSpinStopped (object args) {
		int reelNumber = (int)args;
		manager.SingleReelSpinStopped(reelNumber);
	}

	/// <summary>
	/// Checks the spin completed.
	/// </summary>
	/// <returns><c>true</c>, if spin completed was checked, <c>false</c> otherwise.</returns>
	bool CheckSpinCompleted () {
		return manager.CheckSpinCompleted();
	}

	/// <summary>
	/// Shows the paylines.
	/// </summary>
	void ShowPaylines () {
		manager.ShowPaylines();
	}

	/// <summary>
	/// Hides the paylines.
	/// </summary>
	void HidePaylines () {
		manager.HidePaylines();
	}
}
