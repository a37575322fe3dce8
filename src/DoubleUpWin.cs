/*
 * Runs the double up wheel, where the player bets the current win on a card color or a suit.
 * StartWheel spins the wheel at 500 and picks a target index. Three seconds later StopWheel arms
 * the stop, and the next trigger with the target's name adds drag. FixedUpdate waits for the wheel
 * to stand still, then calls AfterStopWheel to pay out and hand the result to GameController. This
 * script sits on the arrow, which swings when pegs hit it and has its position pinned every frame.
 */
using UnityEngine;
using System;

public class DoubleUpWin : MonoBehaviour
{

    public float oppositeTorque;
    public long WinAmount;

    public Rigidbody2D wheel;
    public Vector2 limits;
    private Vector3 initialPos;
    private Vector3 initialAngles;
    public float minVel;
    private Collider2D lastCollider;
    private bool stopArrow = true;
    private bool stopWheel = false;
    /// <summary>
    /// Name of the trigger the wheel should stop on, built as "Index_" plus the random pick.
    /// </summary>
    private String colliderName = "Index_1";
    System.Random random;
    public Collider[] ButtonColliders;
    private Collider2D WinningCollider;
    private String ClickedButton;
    public UILabel ShowWinAmount;
    /// <summary>
    /// Stays true while no spin is stopping, so FixedUpdate does not settle the round early or
    /// twice.
    /// </summary>
    bool RoundFlag = true;

    void Start()
    {
        initialPos = transform.position;
        initialAngles = transform.eulerAngles;
        random = new System.Random();
    }

    void OnEnable()
    {
        WinAmount = Model.Machine.SlotMachineBase.winnedCoins;
        ShowWinAmount.text = WinAmount.ToString();
    }

    public void StartWheel(GameObject go)
    {

        wheel.angularVelocity = 500;
        stopWheel = false;
        wheel.angularDrag = 0;
        // Next(1, 5) returns 1 to 4, so a pick of 3 gives the target "Index_3".
        int stopIndex = random.Next(1, 5);
        Debug.Log("random" + stopIndex);
        colliderName = "Index_" + stopIndex;
        Invoke("StopWheel", 3);
       

        for (int i = 0; i < ButtonColliders.Length; i++)
        {
            // The bet buttons are off until AfterStopWheel turns them on again, so a second spin
            // cannot start mid-round.
            ButtonColliders[i].enabled = false;
        }

        // The bet is the part of the button name before the first underscore, so a button named
        // "Red_Btn" bets "Red".
        ClickedButton = go.name.Split('_')[0];
    }
    void StopWheel()
    {
        stopWheel = true;
        RoundFlag = false;
    }

    void LateUpdate()
    {
        // Only rotation is kept from the physics step, and the arrow stays on its pivot.
        transform.position = initialPos;
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // Skipping the previous collider stops one peg from kicking the arrow twice in a row.
        if (other != lastCollider)
        {
            if (other.name == "HitArrow")
            {
                if (stopArrow)
                {
                    lastCollider = other;
                    GetComponent<Rigidbody2D>().angularVelocity = -minVel;
                    stopArrow = false;
                }
            }
        }


        if (stopWheel == true)
        {
            if (other.name == colliderName)
            {
                stopWheel = false;
                // Drag of 4 lets the wheel coast to a stop shortly after passing the target index,
                // rather than stopping dead.
                wheel.angularDrag = 4;
            }
        }

        // Whatever trigger entered last decides the result in AfterStopWheel.
        WinningCollider = other;
    }

    void FixedUpdate()
    {
        if (!stopArrow)
        {
            float adjustedPower = oppositeTorque * Time.deltaTime;


            Vector3 angles = transform.eulerAngles;

            // True when the z angle lies between limits.x and 360 minus limits.y. With limits (30,
            // 30), that means an angle from 30 to 330. In that range a backwards swing is
            // reversed, while a forward swing resets the arrow and ends its motion.
            if (angles.z > limits.x)
            {
                if (transform.eulerAngles.z < 360 - limits.y)
                {
                    if (GetComponent<Rigidbody2D>().angularVelocity < 0)
                    {
                        GetComponent<Rigidbody2D>().angularVelocity *= -1;
                    }
                    else if (GetComponent<Rigidbody2D>().angularVelocity > 0)
                    {
                        GetComponent<Rigidbody2D>().angularVelocity = 0;
                        transform.eulerAngles = initialAngles;
                        stopArrow = true;
                        return;
                        
                    }
                }
            }


            // The torque pulls the arrow back against the kick each physics step while it is
            // swinging.
            GetComponent<Rigidbody2D>().AddTorque(adjustedPower);
        }

        if (wheel.angularVelocity == 0 && RoundFlag == false)
        {
            AfterStopWheel();
        }


    }

    void AfterStopWheel()
    {
        for (int i = 0; i < ButtonColliders.Length; i++)
        {
            ButtonColliders[i].enabled = true;
        }

        if (ClickedButton == "Red")
        {
            // A color bet doubles the win when the parent of the winning trigger is one of that
            // color's two suits. For example, 100 becomes 200.
            if (WinningCollider.transform.parent.name == "Heart" || WinningCollider.transform.parent.name == "Diamond")
            {
                WinAmount = 2 * WinAmount;
            }
            else
            {
                WinAmount = 0;
                LoadCardMatching.DeactivateCardMatching();
            }
        }
        else if (ClickedButton == "Black")
        {
            if (WinningCollider.transform.parent.name == "Spade" || WinningCollider.transform.parent.name == "Club")
            {
                WinAmount = 2 * WinAmount;
            }
            else
            {
                WinAmount = 0;
                LoadCardMatching.DeactivateCardMatching();
            }
        }
        else if (ClickedButton == WinningCollider.transform.parent.name)
        {
            WinAmount = 4 * WinAmount;
        }
        else
        {
            WinAmount = 0;
            LoadCardMatching.DeactivateCardMatching();
        }

        ShowWinAmount.text = WinAmount.ToString();

        GameController.ControllerInstance.DoubleUpOver(WinAmount);
        RoundFlag = true;
    }
}
