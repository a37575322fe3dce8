/*
 * Shows a spinning icon while a server request with this icon's id is pending. Awake keeps the
 * inspector wait time, subscribes to REQUESTING_SERVER and hides the icon. A matching request
 * resets the countdown and shows the icon 0.3 s later, and Update then spins it while
 * API.RequestsCount is positive. It hides again when the count reaches zero, or when the countdown
 * runs out, which also raises TriggerTimedOut with its id.
 */
using Game.SlotGame.Server;
using UnityEngine;

public class LoadingIcon : MonoBehaviour {
    public float waitTime;

    /// <summary>
    /// Restores waitTime on each request, since Update counts waitTime down.
    /// </summary>
    float initialTime;
    public int id;

    /// <summary>
    /// For this id the parent object is shown and hidden with the icon.
    /// </summary>
    const int machineLoadingId = 5;

    bool startLoading = false;
    void Awake () {
        initialTime = waitTime;
        // Subscribed in Awake, not OnEnable, so the hidden icon still hears requests.
        ServerEvents.REQUESTING_SERVER += ServerEvents_REQUESTING_SERVER;
        gameObject.SetActive (false);

        if (id == machineLoadingId)
            this.transform.parent.gameObject.SetActive(false);
    }

    void ServerEvents_REQUESTING_SERVER (int requestId)
    {
        if (id == requestId) {
            Logger.UnityLog ("id " + requestId);
			waitTime = initialTime;
            Invoke ("StartLoading", 0.3f);
			if(requestId == machineLoadingId)
				this.transform.parent.gameObject.SetActive(true);
        }
    }
    void StartLoading()
    {
        startLoading = true;
        gameObject.SetActive (true);
    }

void Update()
{
        if (startLoading) {
            // With waitTime 5 at 60 frames per second, each frame removes about 0.0167, so the
            // timeout comes after about 5 s.
            waitTime -= Time.deltaTime;
            if(API.RequestsCount > 0)
            {
				// Spins 1000 degrees per second around the local z axis.
				transform.Rotate(new Vector3(0,0,1000*Time.deltaTime),Space.Self);
                if (waitTime <= 0) {
                        gameObject.SetActive (false);

						if(id == machineLoadingId)
							this.transform.parent.gameObject.SetActive(false);

                        startLoading = false;
                        ServerEvents.TriggerTimedOut (id);
                    }
                   
            }
            else
            {
                // No pending requests: hide without raising a timeout.
                Logger.UnityLog ("Rquest is zero");
                gameObject.SetActive (false);

				if(id == machineLoadingId)
					this.transform.parent.gameObject.SetActive(false);

                startLoading = false;
            }
        }
    }

    void OnDestroy()
    {
		ServerEvents.REQUESTING_SERVER -= ServerEvents_REQUESTING_SERVER;
	}
}
