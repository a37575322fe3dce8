using UnityEngine;

/// <summary>
/// AnimatedText.cs
/// Creates a text that moves between two points.
/// The position returned by the ReelSpinningManager has to be converted
/// to the coordinate that the animated text object will run on.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class AnimatedText : MonoBehaviour
{
	// Text constants
	public const string MULTIPLIER = "1";
	public const string FREE_SPINS = "2";
	public const string COINS = "3";
	private int PaylineIndex;
	private float speed;
	private Camera defaultCamera;
	private Vector3 from;
	private Vector3 target;
	private bool startAnim = false;
	private System.Action callBack;
	private float offsetDistance = 0f;
	private Camera targetCamera;
	private int index = -1;
	private float distanceOffset;
	private UILabel uiLabel;

	/// <summary>
	/// Create an animated text.
	/// </summary>
	/// <param name="index">Position index</param>
	/// <param name="text">Display label</param>
	/// <param name="type">Multiplier or FreeSpins</param>
	/// <param name="paylineNo">Payline number</param>
	public static AnimatedText CreateAnimatedText(string text, int index, string type, int paylineNo = -1)
	{
		Vector3 toPosition = ReelSpinningManager.visibleSymbolsPosition[index];
		Camera reelCamera = GameObject.Find("ReelCamera").GetComponent<Camera>();
		Camera tickerCamera = null;

		//Fix to get uicamera working
		foreach (Camera camera in Camera.allCameras)
		{
			// The label is parented to the first camera whose culling mask equals one of these two
			// values. If none matches, nothing is created or registered.
			if (camera.cullingMask == 4128 || camera.cullingMask == 32)
			{
				tickerCamera = camera;
				break;
			}
		}

		if (tickerCamera != null)
		{
			Object objectToInstantiate = null;
			objectToInstantiate = Resources.Load("AnimatedText/AnimatedText", typeof(GameObject));
			GameObject labelObject = NGUITools.AddChild(tickerCamera.gameObject, objectToInstantiate);
			labelObject.name = "AnimatedText";
			AnimatedText animatedText = labelObject.GetComponent<AnimatedText>();
			animatedText.index = index;

			if (paylineNo == -1)
			{
				// Without a payline number, the key is the current count of registered texts, or the
				// next one above it that no text holds yet.
				paylineNo = GameController.ControllerInstance.animatedTexts.Count;
				while (GameController.ControllerInstance.animatedTexts.ContainsKey(paylineNo))
					paylineNo++;
			}
			
			animatedText.PaylineIndex = paylineNo;
			GameController.ControllerInstance.animatedTexts.Add(paylineNo, animatedText);

			// Reel symbol positions are world points for the reel camera. When the label lives
			// under another camera, the position goes through screen space so it lands over the
			// same symbol.
			if (reelCamera != tickerCamera)
			{
				Vector3 worldToScreenPoint = reelCamera.WorldToScreenPoint(toPosition);
				toPosition = tickerCamera.ScreenToWorldPoint(worldToScreenPoint);
			}

			// Start only runs once the object is active, so the label is fetched here to set its
			// text before Show.
			animatedText.uiLabel = animatedText.GetComponent<UILabel>();
			animatedText.uiLabel.text = text;
			animatedText.gameObject.SetActive(false);
			animatedText.SetTargets(toPosition, toPosition);

			return animatedText;
		}

		Debug.LogError("Camera not found");
		return null;
	}

	// Use this for initialization
	void Start()
	{
		uiLabel = GetComponent<UILabel>();
	}

	/// <summary>
	/// from is the start position of the animation.
	/// target is the end position of the animation.
	/// </summary>
	/// <param name="from"></param>
	/// <param name="target"></param>
	private void SetTargets(Vector3 from, Vector3 target)
	{
		this.from = from;
		this.target = target;
	}

	/// <summary>
	/// The animated text is made inactive when it is created. After creating
	/// an animated text, call Show() to set it active at its start position.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		// Start and end are the same point, so Show places the label over the symbol.
		transform.position = new Vector3(from.x, from.y, from.z);
	}

	public void Reset()
	{
		Destroy(gameObject);
		// The entry is removed under the same key it was registered with.
		GameController.ControllerInstance.animatedTexts.Remove(PaylineIndex);
	}
}
