/*
 * Reads the layout of a fixed set of HUD objects once, at start, and copies it into a
 * ViewPositionForIpad record. Start sizes one Transform array per assigned parent from that
 * parent's child count. Each SetPosition method then fills its array through
 * GetTransformOfAllChild and copies the parent's local position. For children at fixed indices it
 * also copies their local positions as three floats, each sprite's width and height, and each
 * label's font size. The sibling order in the hierarchy therefore decides which field each value
 * lands in. The record is held only in a private field, and each copied array is passed to a debug
 * method.
 */
using UnityEngine;

public class SetPositionsForDevices : MonoBehaviour {

	/// <summary>
	/// These are the parents whose child layout is read in Start; each must be assigned and must
	/// hold its children in the order its SetPosition method indexes them.
	/// </summary>
	public GameObject Star_WinObject;
	public GameObject StarWinBg_Sprite;
	public GameObject Star_Win_LevelObject;
	public GameObject Star_Win_StarObject;
	public GameObject Star_Win_WinningObject;
	public GameObject Star_Win_NextLevelObject;
	public GameObject CreditObject;
	public GameObject TotalBetObject;
	public GameObject BoostObject;
	public GameObject PaysObject;
	public GameObject MenuObject;
	public GameObject SpinObject;

	/// <summary>
	/// Each array has one slot per direct child of the matching parent, filled in sibling order by
	/// GetTransformOfAllChild.
	/// </summary>
	private Transform[] Star_Win_LevelObjectChilds;
	private Transform[] Star_Win_StarObjectChilds;
	private Transform[] Star_Win_WinningObjectChilds;
	private Transform[] Star_Win_NextLevelObjectChilds;
	private Transform[] CreditObjectChilds;
	private Transform[] TotalBetObjectChilds;
	private Transform[] BoostObjectChilds;
	private Transform[] PaysObjectChilds;
	private Transform[] MenuObjectChilds;
	private Transform[] SpinObjectChilds;

	/// <summary>
	/// Holds the copied layout; every SetPosition method writes straight into it, so it must exist
	/// before any of them runs.
	/// </summary>
	private ViewPositionForIpad	 ViewPositionForIpadRef;

	// Use this for initialization
	void Start () {
		// This must come before the SetPosition calls below, which dereference the record without
		// a null check.
		ViewPositionForIpadRef=new ViewPositionForIpad();

		// Each array gets exactly as many slots as its parent has direct children, so
		// GetTransformOfAllChild fills it without gaps; for example, a parent with three children
		// gives a three-slot array indexed 0 to 2. An unassigned parent field throws here.
		Star_Win_LevelObjectChilds=new Transform[Star_Win_LevelObject.transform.childCount];
		Star_Win_StarObjectChilds=new Transform[Star_Win_StarObject.transform.childCount];
		Star_Win_WinningObjectChilds=new Transform[Star_Win_WinningObject.transform.childCount];
		Star_Win_NextLevelObjectChilds=new Transform[Star_Win_NextLevelObject.transform.childCount];
		CreditObjectChilds=new Transform[CreditObject.transform.childCount];
		TotalBetObjectChilds=new Transform[TotalBetObject.transform.childCount];
		BoostObjectChilds=new Transform[BoostObject.transform.childCount];
		PaysObjectChilds=new Transform[PaysObject.transform.childCount];
		MenuObjectChilds=new Transform[MenuObject.transform.childCount];
		SpinObjectChilds=new Transform[SpinObject.transform.childCount];

		// Each call reads only its own parent and array, so their order among themselves changes
		// no stored value; all of them need the arrays created above.
		SetPositions_StarWin_LevelChildVariables();
		SetPositions_StarWin_StarChildVariables();
		SetPositions_StarWin_WinningChildVariables();
		SetPosition_NextLevelChildVariables();
		SetPosition_CreditChildVariables();
		SetPosition_TotalBetChildVariables();
		SetPosition_BoostChildVariables();
		SetPosition_PaysChildVariables();
		SetPosition_MenuChildVariables();
		SetPosition_SpinChildVariables();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Sets the positions variables star level child variables.
	/// </summary>
	void SetPositions_StarWin_LevelChildVariables()
	{
		// Needs at least three children: a UISprite at index 0 and UILabels at indices 1 and 2.
		// Fewer children throw IndexOutOfRangeException, and a child without the expected
		// component makes the property read throw.
		GetTransformOfAllChild(Star_Win_LevelObject,Star_Win_LevelObjectChilds);

		// Vector3 is a struct, so its x, y and z are copied into a new array that does not follow
		// later moves; the values are relative to the parent, not the world.
		Vector3 LevelPos=Star_Win_LevelObject.transform.localPosition;
		ViewPositionForIpadRef.LevelObjectPosition=new float[]{LevelPos.x,LevelPos.y,LevelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.LevelObjectPosition);
		
		Vector3 LevelBgSpritePos=Star_Win_LevelObjectChilds[0].localPosition;
		ViewPositionForIpadRef.LevelBg_SpritePosition=new float[]{LevelBgSpritePos.x,LevelBgSpritePos.y,LevelBgSpritePos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.LevelBg_SpritePosition);
		
		// UISprite width and height are ints, stored as a two-element array in the order width,
		// height.
		UISprite LevelBgSpriteSize=Star_Win_LevelObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.LevelBg_SpriteSize=new int[]{LevelBgSpriteSize.width,LevelBgSpriteSize.height};
		DebugMethodForint(ViewPositionForIpadRef.LevelBg_SpriteSize);
		
		Vector3 CurrentLevelCountPos=Star_Win_LevelObjectChilds[1].localPosition;
		ViewPositionForIpadRef.CurrentLevelCountLabelPosition=new float[]{CurrentLevelCountPos.x,CurrentLevelCountPos.y,CurrentLevelCountPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.CurrentLevelCountLabelPosition);
		
		UILabel CurrentLevelCountSize=Star_Win_LevelObjectChilds[1].GetComponent<UILabel>();
		// For labels, only the font size is kept; no label width, height or position change is
		// recorded here.
		ViewPositionForIpadRef.CurrentLevelCountLabelSize=CurrentLevelCountSize.fontSize;
		
		Vector3 CurrentLevelPos=Star_Win_LevelObjectChilds[2].localPosition;
		ViewPositionForIpadRef.CurrentLevelLabelPosition=new float[]{CurrentLevelPos.x,CurrentLevelPos.y,CurrentLevelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.CurrentLevelLabelPosition);
		
		UILabel CurrentLevelSize=Star_Win_LevelObjectChilds[2].GetComponent<UILabel>();
		// The label at index 2 fills CurrentLevelLabelSize, while the one at index 1 filled
		// CurrentLevelCountLabelSize, so swapping the two children swaps these fields.
		ViewPositionForIpadRef.CurrentLevelLabelSize=CurrentLevelSize.fontSize;
	}


	/// <summary>
	/// Sets the positions variables star star child variables.
	/// </summary>
	void SetPositions_StarWin_StarChildVariables()
	{
		// Expects a sprite, a label and a sprite at indices 0, 1 and 2; any further children are
		// collected but ignored.
		GetTransformOfAllChild(Star_Win_StarObject,Star_Win_StarObjectChilds);

		Vector3 StarPos=Star_Win_StarObject.transform.localPosition;
		ViewPositionForIpadRef.StarObjectPosition=new float[]{StarPos.x,StarPos.y,StarPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.StarObjectPosition);
		
		Vector3 StarBgSpritePos=Star_Win_StarObjectChilds[0].localPosition;
		ViewPositionForIpadRef.StarBg_SpritePosition=new float[]{StarBgSpritePos.x,StarBgSpritePos.y,StarBgSpritePos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.StarBg_SpritePosition);
		
		UISprite StarBgSpriteSize=Star_Win_StarObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.StarBg_SpriteSize=new int[]{StarBgSpriteSize.width,StarBgSpriteSize.height};
		DebugMethodForint(ViewPositionForIpadRef.StarBg_SpriteSize);
		
		Vector3 WinStarLabelPos=Star_Win_StarObjectChilds[1].localPosition;
		ViewPositionForIpadRef.WinningStarLabelPosition=new float[]{WinStarLabelPos.x,WinStarLabelPos.y,WinStarLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.WinningStarLabelPosition);
		
		UILabel WinStarLabelSize=Star_Win_StarObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.WinningStarLabelSize=WinStarLabelSize.fontSize;
		
		Vector3 StarLogoSpritePos=Star_Win_StarObjectChilds[2].localPosition;
		ViewPositionForIpadRef.StarLogo_SpritePosition=new float[]{StarLogoSpritePos.x,StarLogoSpritePos.y,StarLogoSpritePos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.StarLogo_SpritePosition);
		
		UISprite StarLogoSpriteSize=Star_Win_StarObjectChilds[2].GetComponent<UISprite>();
		ViewPositionForIpadRef.StarLogo_SpriteSize=new int[]{StarLogoSpriteSize.width,StarLogoSpriteSize.height};
		DebugMethodForint(ViewPositionForIpadRef.StarLogo_SpriteSize);
	}

	/// <summary>
	/// Sets the positions variables star winning child variables.
	/// </summary>
	void SetPositions_StarWin_WinningChildVariables()
	{
		// Expects a background sprite at index 0, then the amount label and the win label at
		// indices 1 and 2.
		GetTransformOfAllChild(Star_Win_WinningObject,Star_Win_WinningObjectChilds);

		Vector3 WinningPos=Star_Win_WinningObject.transform.localPosition;
		ViewPositionForIpadRef.WinningObjectPosition=new float[]{WinningPos.x,WinningPos.y,WinningPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.WinningObjectPosition);
		
		Vector3 WinningBgSpritePos=Star_Win_WinningObjectChilds[0].localPosition;
		ViewPositionForIpadRef.WinningBg_SpritePosition=new float[]{WinningBgSpritePos.x,WinningBgSpritePos.y,WinningBgSpritePos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.WinningBg_SpritePosition);
		
		UISprite WinningBgSpriteSize=Star_Win_WinningObjectChilds[0].GetComponent<UISprite>();
		// This size goes into a float[] field, so the int width and height widen implicitly and
		// are logged through the float method rather than the int one.
		ViewPositionForIpadRef.WinningBg_SpriteSize=new float[]{WinningBgSpriteSize.width,WinningBgSpriteSize.height};
		DebugMethodForFloat(ViewPositionForIpadRef.WinningBg_SpriteSize);
		
		Vector3 WinLabelPos=Star_Win_WinningObjectChilds[1].localPosition;
		ViewPositionForIpadRef.WinningAmountLabelPosition=new float[]{WinLabelPos.x,WinLabelPos.y,WinLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.WinningAmountLabelPosition);
		
		UILabel WinningAmountSize=Star_Win_WinningObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.WinningAmountLabelSize=WinningAmountSize.fontSize;
		
		Vector3 WinPos=Star_Win_WinningObjectChilds[2].localPosition;
		ViewPositionForIpadRef.WinLabelPosition=new float[]{WinPos.x,WinPos.y,WinPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.WinLabelPosition);

		UILabel WinSize=Star_Win_WinningObjectChilds[2].GetComponent<UILabel>();
		ViewPositionForIpadRef.WinLabelSize=WinSize.fontSize;
	}
	
	/// <summary>
	/// Sets the position variables NextLevel child variables.
	/// </summary>
	void SetPosition_NextLevelChildVariables()
	{
		// Only the first child is read, and it must carry a UILabel; any other children end up in
		// the array unused.
		GetTransformOfAllChild(Star_Win_NextLevelObject,Star_Win_NextLevelObjectChilds);
		Vector3 NextLevelObjectPos=Star_Win_NextLevelObject.transform.localPosition;
		ViewPositionForIpadRef.NextLevelObjectPosition=new float[]{NextLevelObjectPos.x,NextLevelObjectPos.y,NextLevelObjectPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.NextLevelObjectPosition);
		
		Vector3 NextLevelPos=Star_Win_NextLevelObjectChilds[0].localPosition;
		ViewPositionForIpadRef.NextLevelPosition=new float[]{NextLevelPos.x,NextLevelPos.y,NextLevelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.NextLevelPosition);
		
		UILabel NextLevelLabelSize=Star_Win_NextLevelObjectChilds[0].GetComponent<UILabel>();
		ViewPositionForIpadRef.NextLevel_LabelSize=NextLevelLabelSize.fontSize;
	}

	/// <summary>
	/// Sets the position variables credit child variables.
	/// </summary>
	void SetPosition_CreditChildVariables()
	{
		// The order here differs from the star groups: two labels at indices 0 and 1, then the
		// background sprite at index 2.
		GetTransformOfAllChild(CreditObject,CreditObjectChilds);

		Vector3 CreditPos=CreditObject.transform.localPosition;
		ViewPositionForIpadRef.CreditObjectPosition=new float[]{CreditPos.x,CreditPos.y,CreditPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.CreditObjectPosition);
		
		Vector3 AmountLabelPos=CreditObjectChilds[0].localPosition;
		ViewPositionForIpadRef.TotalCreditAmountLabelPosition=new float[]{AmountLabelPos.x,AmountLabelPos.y,AmountLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.TotalCreditAmountLabelPosition);
		
		UILabel AmountLabelSize=CreditObjectChilds[0].GetComponent<UILabel>();
		ViewPositionForIpadRef.TotalCreditAmountLabelSize=AmountLabelSize.fontSize;
		
		Vector3 TotalCreditLabelPos=CreditObjectChilds[1].localPosition;
		ViewPositionForIpadRef.TotalCreditLabelPosition=new float[]{TotalCreditLabelPos.x,TotalCreditLabelPos.y,TotalCreditLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.TotalCreditLabelPosition);
		
		UILabel TotalCreditLabelSize=CreditObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.TotalCreditLabelSize=TotalCreditLabelSize.fontSize;
		
		Vector3 CreditBgPos=CreditObjectChilds[2].localPosition;
		ViewPositionForIpadRef.CreditBg_SpritePosition=new float[]{CreditBgPos.x,CreditBgPos.y,CreditBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.CreditBg_SpritePosition);
		
		UISprite CreditBgSize=CreditObjectChilds[2].GetComponent<UISprite>();
		ViewPositionForIpadRef.CreditBg_SpriteSize=new int[]{CreditBgSize.width,CreditBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.CreditBg_SpriteSize);
	}

	/// <summary>
	/// Sets the position variables total bet child variables.
	/// </summary>
	void SetPosition_TotalBetChildVariables()
	{
		// Needs five children in this order: amount label, title label, background sprite, then
		// the plus and minus sprites at indices 3 and 4.
		GetTransformOfAllChild(TotalBetObject,TotalBetObjectChilds);

		Vector3 TotalBetPos=TotalBetObject.transform.localPosition;
		ViewPositionForIpadRef.TotalBetObjectPosition=new float[]{TotalBetPos.x,TotalBetPos.y,TotalBetPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.TotalBetObjectPosition);
		
		Vector3 AmountLabelPos=TotalBetObjectChilds[0].localPosition;
		ViewPositionForIpadRef.TotalBetAmountLabelPosition=new float[]{AmountLabelPos.x,AmountLabelPos.y,AmountLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.TotalBetAmountLabelPosition);
		
		UILabel TotalBetAmountLabelSize=TotalBetObjectChilds[0].GetComponent<UILabel>();
		ViewPositionForIpadRef.TotalBetAmountLabelSize=TotalBetAmountLabelSize.fontSize;
		
		Vector3 TotalBetLabelPos=TotalBetObjectChilds[1].localPosition;
		ViewPositionForIpadRef.TotalBetLabelPosition=new float[]{TotalBetLabelPos.x,TotalBetLabelPos.y,TotalBetLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.TotalBetLabelPosition);
		
		UILabel TotalBetLabelSize=TotalBetObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.TotalBetLabelSize=TotalBetLabelSize.fontSize;
		
		Vector3 BetBgPos=TotalBetObjectChilds[2].localPosition;
		ViewPositionForIpadRef.BetBg_SpritePosition=new float[]{BetBgPos.x,BetBgPos.y,BetBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.BetBg_SpritePosition);
		
		UISprite BetBgSize=TotalBetObjectChilds[2].GetComponent<UISprite>();
		ViewPositionForIpadRef.BetBg_SpriteSize=new int[]{BetBgSize.width,BetBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.BetBg_SpriteSize);
		
		// The plus and minus controls are read as UISprites, so each stores its own width and
		// height next to its position.
		Vector3 PlusPos=TotalBetObjectChilds[3].localPosition;
		ViewPositionForIpadRef.Plus_SpritePosition=new float[]{PlusPos.x,PlusPos.y,PlusPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.Plus_SpritePosition);
		
		UISprite PlusPosSize=TotalBetObjectChilds[3].GetComponent<UISprite>();
		ViewPositionForIpadRef.Plus_SpriteSize=new int[]{PlusPosSize.width,PlusPosSize.height};
		DebugMethodForint(ViewPositionForIpadRef.Plus_SpriteSize);

		Vector3 MinusPos=TotalBetObjectChilds[4].localPosition;
		ViewPositionForIpadRef.Minus_SpritePosition=new float[]{MinusPos.x,MinusPos.y,MinusPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.Minus_SpritePosition);

		UISprite MinusPosSize=TotalBetObjectChilds[4].GetComponent<UISprite>();
		ViewPositionForIpadRef.Minus_SpriteSize=new int[]{MinusPosSize.width,MinusPosSize.height};
		DebugMethodForint(ViewPositionForIpadRef.Minus_SpriteSize);
	}

	/// <summary>
	/// Sets the position variables boost child variables.
	/// </summary>
	void SetPosition_BoostChildVariables()
	{
		// Boost, pays and menu share one shape: a background sprite at index 0 and a label at
		// index 1, with any extra children ignored.
		GetTransformOfAllChild(BoostObject,BoostObjectChilds);

		Vector3 BoostPos=BoostObject.transform.localPosition;
		ViewPositionForIpadRef.BoostObjectPosition=new float[]{BoostPos.x,BoostPos.y,BoostPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.BoostObjectPosition);
		
		Vector3 BoostBgPos=BoostObjectChilds[0].localPosition;
		ViewPositionForIpadRef.BoostBg_SpritePosition=new float[]{BoostBgPos.x,BoostBgPos.y,BoostBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.BoostBg_SpritePosition);
		
		UISprite BoostBgSize=BoostObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.BoostBg_SpriteSize=new int[]{BoostBgSize.width,BoostBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.BoostBg_SpriteSize);
		
		Vector3 BoostLabelPos=BoostObjectChilds[1].localPosition;
		ViewPositionForIpadRef.BoostLabelPosition=new float[]{BoostLabelPos.x,BoostLabelPos.y,BoostLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.BoostLabelPosition);
		
		UILabel BoostLabelSize=BoostObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.BoostLabelSize=BoostLabelSize.fontSize;
	}

	/// <summary>
	/// Sets the position variables pays child variables.
	/// </summary>
	void SetPosition_PaysChildVariables()
	{
		// Same two-child layout as boost: the sprite at index 0 gives position and size, the label
		// at index 1 gives position and font size.
		GetTransformOfAllChild(PaysObject,PaysObjectChilds);

		Vector3 PaysPos=PaysObject.transform.localPosition;
		ViewPositionForIpadRef.PaysObjectPosition=new float[]{PaysPos.x,PaysPos.y,PaysPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.PaysObjectPosition);
		
		Vector3 PaysBgPos=PaysObjectChilds[0].localPosition;
		ViewPositionForIpadRef.PaysBg_SpritePosition=new float[]{PaysBgPos.x,PaysBgPos.y,PaysBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.PaysBg_SpritePosition);
		
		UISprite PaysBgSize=PaysObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.PaysBg_SpriteSize=new int[]{PaysBgSize.width,PaysBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.PaysBg_SpriteSize);
		
		Vector3 PaysLabelPos=PaysObjectChilds[1].localPosition;
		ViewPositionForIpadRef.PaysLabelPosition=new float[]{PaysLabelPos.x,PaysLabelPos.y,PaysLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.PaysLabelPosition);
		
		UILabel PaysLabelSize=PaysObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.PaysLabelSize=PaysLabelSize.fontSize;
	}

	/// <summary>
	/// Sets the position variables menu child variables.
	/// </summary>
	void SetPosition_MenuChildVariables()
	{
		// Same two-child layout again; a menu parent with only one child throws when index 1 is
		// read.
		GetTransformOfAllChild(MenuObject,MenuObjectChilds);

		Vector3 MenuPos=MenuObject.transform.localPosition;
		ViewPositionForIpadRef.MenuObjectPosition=new float[]{MenuPos.x,MenuPos.y,MenuPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.MenuObjectPosition);
		
		Vector3 MenuBgPos=MenuObjectChilds[0].localPosition;
		ViewPositionForIpadRef.MenuBg_SpritePosition=new float[]{MenuBgPos.x,MenuBgPos.y,MenuBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.MenuBg_SpritePosition);
		
		UISprite MenuBgSize=MenuObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.MenuBg_SpriteSize=new int[]{MenuBgSize.width,MenuBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.MenuBg_SpriteSize);
		
		Vector3 MenuLabelPos=MenuObjectChilds[1].localPosition;
		ViewPositionForIpadRef.MenuLabelPosition=new float[]{MenuLabelPos.x,MenuLabelPos.y,MenuLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.MenuLabelPosition);
		
		UILabel MenuLabelSize=MenuObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.MenuLabelSize=MenuLabelSize.fontSize;
	}

	/// <summary>
	/// Sets the position variables spin child variables.
	/// </summary>
	void SetPosition_SpinChildVariables()
	{
		// Needs four children in this order: background sprite, spin label, tagline label and star
		// logo sprite.
		GetTransformOfAllChild(SpinObject,SpinObjectChilds);

		Vector3 SpinObjectPos=SpinObject.transform.localPosition;
		ViewPositionForIpadRef.SpinObjectPosition=new float[]{SpinObjectPos.x,SpinObjectPos.y,SpinObjectPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.SpinObjectPosition);
		
		Vector3 SpinBgPos=SpinObjectChilds[0].localPosition;
		ViewPositionForIpadRef.SpinBg_SpritePosition=new float[]{SpinBgPos.x,SpinBgPos.y,SpinBgPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.SpinBg_SpritePosition);
		
		UISprite SpinBgSize=SpinObjectChilds[0].GetComponent<UISprite>();
		ViewPositionForIpadRef.SpinBg_SpriteSize=new int[]{SpinBgSize.width,SpinBgSize.height};
		DebugMethodForint(ViewPositionForIpadRef.SpinBg_SpriteSize);
		
		Vector3 SpinLabelPos=SpinObjectChilds[1].localPosition;
		ViewPositionForIpadRef.SpinLabelPosition=new float[]{SpinLabelPos.x,SpinLabelPos.y,SpinLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.SpinLabelPosition);
		
		UILabel SpinLabelSize=SpinObjectChilds[1].GetComponent<UILabel>();
		ViewPositionForIpadRef.SpinLabelSize=SpinLabelSize.fontSize;
		
		Vector3 SpinTaglineLabelPos=SpinObjectChilds[2].localPosition;
		ViewPositionForIpadRef.SpintaglineLabelPosition=new float[]{SpinTaglineLabelPos.x,SpinTaglineLabelPos.y,SpinTaglineLabelPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.SpintaglineLabelPosition);
		
		UILabel SpinTaglineLabelSize=SpinObjectChilds[2].GetComponent<UILabel>();
		ViewPositionForIpadRef.SpintaglineLabelSize=SpinTaglineLabelSize.fontSize;

		Vector3 SpinStarLogoPos=SpinObjectChilds[3].localPosition;
		ViewPositionForIpadRef.SpinStarLogo_SpritePosition=new float[]{SpinStarLogoPos.x,SpinStarLogoPos.y,SpinStarLogoPos.z};
		DebugMethodForFloat(ViewPositionForIpadRef.SpinStarLogo_SpritePosition);

		UISprite SpinStarLogoSpriteSize=SpinObjectChilds[3].GetComponent<UISprite>();
		ViewPositionForIpadRef.SpinStarLogo_SpriteSize=new int[]{SpinStarLogoSpriteSize.width,SpinStarLogoSpriteSize.height};
		DebugMethodForint(ViewPositionForIpadRef.SpinStarLogo_SpriteSize);
	}

	/// <summary>
	/// Gets the transform of all child of the given object.
	/// </summary>
	/// <param name="TransformObject">Transform object.</param>
	/// <param name="TransformArray">Transform array.</param>
	void GetTransformOfAllChild(GameObject TransformObject,Transform[] TransformArray)
	{
		// Writes from index 0 upward; the target must have at least as many slots as there are
		// children, which Start ensures by sizing each array from the same childCount.
		int i=0;
		// Enumerating a Transform visits only its direct children, in sibling order, so slot i
		// holds the same child as GetChild(i); grandchildren are never included.
		foreach(Transform child in TransformObject.transform)
		{
			TransformArray[i]=child;
			++i;
		}
	}

	/// <summary>
	/// Debugs the method for float.
	/// </summary>
	/// <param name="array">Array.</param>
	void DebugMethodForFloat(float[] array)
	{
	}

	/// <summary>
	/// Debugs the method for int.
	/// </summary>
	/// <param name="array">Array.</param>
	void DebugMethodForint(int[] array)
	{
	}
}

/// <summary>
/// A plain serializable data record. Positions are three floats, x, y and z, in parent-local space;
/// sprite sizes are width then height; label sizes are font sizes. Arrays not yet written stay
/// null, and int fields stay zero.
/// </summary>
[System.Serializable]
/// <summary>
/// View position for ipad.
/// </summary>
public class ViewPositionForIpad
{
	public float[] StarWinBg_SpritePosition;
	public int[] StarWinBg_SpriteSize;
	
	public float[] LevelObjectPosition;
	public float[] LevelBg_SpritePosition;
	public int[] LevelBg_SpriteSize;
	public float[] CurrentLevelCountLabelPosition;
	public float[] CurrentLevelLabelPosition;
	/// <summary>
	/// Both level label sizes are font sizes: this one comes from the child at index 2, the next
	/// from the child at index 1.
	/// </summary>
	public int CurrentLevelLabelSize;
	public int CurrentLevelCountLabelSize;
	
	public float[] StarObjectPosition;
	public float[] StarBg_SpritePosition;
	public int[] StarBg_SpriteSize;
	public float[] WinningStarLabelPosition;
	public int WinningStarLabelSize;
	public float[] StarLogo_SpritePosition;
	public int[] StarLogo_SpriteSize;
	
	public float[] WinningObjectPosition;
	public float[] WinningBg_SpritePosition;
	/// <summary>
	/// This is the only sprite size held as floats rather than ints; it is written from the winning
	/// group's background sprite.
	/// </summary>
	public float[] WinningBg_SpriteSize;
	public float[] WinningAmountLabelPosition;
	public int WinningAmountLabelSize;
	public float[] WinLabelPosition;
	public int WinLabelSize;

	/// <summary>
	/// Filled from Star_Win_NextLevelObject and its first child.
	/// </summary>
	public float[] NextLevelObjectPosition;
	/// <summary>
	/// The local position of the next-level object's first child, whose label font size goes into
	/// NextLevel_LabelSize.
	/// </summary>
	public float[] NextLevelPosition;
	public int NextLevel_LabelSize;
	
	public float[] CreditObjectPosition;
	public float[] TotalCreditAmountLabelPosition;
	public int TotalCreditAmountLabelSize;
	public float[] TotalCreditLabelPosition;
	public int TotalCreditLabelSize;
	/// <summary>
	/// Written from the credit object's child at index 2, unlike most groups, where the background
	/// sprite sits at index 0.
	/// </summary>
	public float[] CreditBg_SpritePosition;
	public int[] CreditBg_SpriteSize;
	
	public float[] TotalBetObjectPosition;
	public float[] TotalBetAmountLabelPosition;
	public int TotalBetAmountLabelSize;
	public float[] TotalBetLabelPosition;
	public int TotalBetLabelSize;
	/// <summary>
	/// Taken from the child at index 2 of the total-bet object, after its two labels.
	/// </summary>
	public float[] BetBg_SpritePosition;
	public int[] BetBg_SpriteSize;
	/// <summary>
	/// The plus and minus entries come from children at indices 3 and 4, so the total-bet object
	/// needs at least five children.
	/// </summary>
	public float[] Plus_SpritePosition;
	public int[] Plus_SpriteSize;
	public float[] Minus_SpritePosition;
	public int[] Minus_SpriteSize;
	
	public float[] BoostObjectPosition;
	public float[] BoostBg_SpritePosition;
	public int[] BoostBg_SpriteSize;
	public float[] BoostLabelPosition;
	public int BoostLabelSize;
	
	public float[] PaysObjectPosition;
	public float[] PaysBg_SpritePosition;
	public int[] PaysBg_SpriteSize;
	public float[] PaysLabelPosition;
	public int PaysLabelSize;
	
	public float[] MenuObjectPosition;
	public float[] MenuBg_SpritePosition;
	public int[] MenuBg_SpriteSize;
	public float[] MenuLabelPosition;
	public int MenuLabelSize;
	
	public float[] SpinObjectPosition;
	public float[] SpinBg_SpritePosition;
	public int[] SpinBg_SpriteSize;
	public float[] SpinLabelPosition;
	public int SpinLabelSize;
	/// <summary>
	/// The tagline label sits at index 2 of the spin object, between the spin label and the star
	/// logo sprite.
	/// </summary>
	public float[] SpintaglineLabelPosition;
	public int SpintaglineLabelSize;
	public float[] SpinStarLogo_SpritePosition;
	public int[] SpinStarLogo_SpriteSize;
}
