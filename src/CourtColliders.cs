/*
 * Referees a tennis ball's contacts with named court triggers, deciding serve faults, lets and
 * points from the collider's GameObject name. OnTriggerEnter debounces contacts, then sends them
 * to IsServiceRunning while a serve is live; once the serve is over, the first contact goes to
 * CheckForValidHit and any later one to CheckForPoints. Outcomes go to
 * TennisGamePhysics.SetUserPointsData through UpdateData, which also stops the game. The
 * isServiceOver, isValidShot and isNetTouched flags carry the rally's state between contacts.
 */
using System.Collections;
using UnityEngine;

public class CourtColliders : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever instance woke last.
    /// </summary>
    public static CourtColliders instance;

    /// <summary>
    /// Names of the triggers a shot may legally land in; this list is checked while it is the
    /// player's turn to play.
    /// </summary>
    public string[] ValidColliderForAI;

    /// <summary>
    /// Checked instead while isAITurnToPlay is true.
    /// </summary>
    public string[] ValidColliderForPlayer;

    internal bool canCheckTrigger = true;

    internal bool isServiceOver;

    internal bool isValidShot;

    internal bool isNetTouched;

    /// <summary>
    /// Holds a future time, not a past one: a contact at 10.0 s sets 10.25, and contacts before
    /// then are ignored.
    /// </summary>
    internal float lastTriggerTime;

    private PhysicMaterial ballMaterial;
    internal float bounceness;

    private void Awake()
    {
        canCheckTrigger = true;
        instance = this;
        // Needs a SphereCollider with a material on this object, or Awake throws.
        ballMaterial = transform.GetComponent<SphereCollider>().material;
        bounceness = ballMaterial.bounciness;
    }

    private void OnEnable()
    {
        canCheckTrigger = true;
    }

    private void OnDisable()
    {
        canCheckTrigger = false;
    }

    public void UpdateData(TennisGamePhysics.ServiceTurn turn)
    {
        TennisGamePhysics.instance.isGameRunning = false;
        TennisGamePhysics.instance.SetUserPointsData(turn);
    }

    /// <summary>
    /// Used after FAULT and LET, so the replayed serve begins three seconds later.
    /// </summary>
    public IEnumerator WaitForTime()
    {
        yield return new WaitForSeconds(3.0f);
        TennisGamePhysics.instance.ResetService();
    }

    public IEnumerator WaitForNextGame()
    {
        yield return new WaitForSeconds(7.0f);
        TennisGamePhysics.instance.ResetService();
    }

    /// <summary>
    /// Returns true when the serve logic consumed the contact, which tells OnTriggerEnter to stop.
    /// Returns false once isServiceOver is set or when no serve is in use.
    /// </summary>
    public bool IsServiceRunning(string colliderName)
    {
        bool isServiceRunning = false;
        if (TennisGamePhysics.instance.isServiceUsed && !isServiceOver)
        {
            if (colliderName == "Net1Trigger")
            {
                SoundManager.instance.PlayNetSound();
                isNetTouched = true;
                return true;
            }
            if (TennisGamePhysics.instance.IsServiceFault(colliderName))
            {
                TennisGamePhysics.instance.trail.enabled = false;
                isNetTouched = false;
                SoundManager.instance.PlayFaultSound();
                TennisGamePhysics.instance.isGameRunning = false;
                ++TennisGamePhysics.instance.countServiceFault;

                // A second fault in a row gives the point to the receiver and clears the count. No
                // FAULT message is shown on this path; the point's ShowGameScore starts the next serve.
                if (TennisGamePhysics.instance.countServiceFault == 2)
                {
                    TennisGamePhysics.instance.countServiceFault = 0;
                    TennisGamePhysics.instance.SetUserPointsData(
                        TennisGamePhysics.instance.GetAlternateUser(TennisGamePhysics.instance.serviceTurn));
                }
                else
                {
                    GuiHandler.instance.ShowFault("FAULT");
                    StartCoroutine(WaitForTime());
                }
            }
            else
            {
                // A legal landing after the serve clipped the net. Returning before isServiceOver
                // is set leaves the serve open, so the replay is judged as a serve again.
                if (isNetTouched)
                {
                    GuiHandler.instance.ShowFault("LET");
                    TennisGamePhysics.instance.isGameRunning = false;
                    isNetTouched = false;
                    StartCoroutine(WaitForTime());
                    return true;
                }
                else
                {
                    isNetTouched = false;
                    isValidShot = true;
                }
            }
            isServiceOver = true;
            isServiceRunning = true;
        }
        return isServiceRunning;
    }

    public void CheckForValidHit(string colliderName)
    {
        if (TennisGamePhysics.instance.isAITurnToPlay)
        {
            // The landing is rejected when the name is not in the list or is the ground. On
            // rejection, AI is passed to UpdateData; otherwise the next contact is scored by
            // CheckForPoints.
            if (!IsCollidedToValidCollider(colliderName, ValidColliderForPlayer) || colliderName == "groundCollider")
            {
                if (colliderName == "groundCollider")
                {
                    SoundManager.instance.PlayOutSound();
                }
                UpdateData(TennisGamePhysics.ServiceTurn.AI);
            }
            else
            {
                isValidShot = true;
            }
        }
        else if (!IsCollidedToValidCollider(colliderName, ValidColliderForAI) || colliderName == "groundCollider")
        {
            if (colliderName == "groundCollider")
            {
                SoundManager.instance.PlayOutSound();
            }
            UpdateData(TennisGamePhysics.ServiceTurn.PLAYER);
        }
        else
        {
            isValidShot = true;
        }
    }

    /// <summary>
    /// Reached on the contact after a legal landing; the side passed to UpdateData is the opposite
    /// of the one CheckForValidHit passes in the same turn.
    /// </summary>
    public void CheckForPoints()
    {
        if (TennisGamePhysics.instance.isAITurnToPlay)
        {
            UpdateData(TennisGamePhysics.ServiceTurn.PLAYER);
        }
        else
        {
            UpdateData(TennisGamePhysics.ServiceTurn.AI);
        }
    }

    /// <summary>
    /// Uses exact, case-sensitive matching, and an empty array matches nothing.
    /// </summary>
    public bool IsCollidedToValidCollider(string colliderName, string[] ValidColliders)
    {
        foreach (string name in ValidColliders)
        {
            if (name == colliderName)
            {
                return true;
            }
        }
        return false;
    }

    public void OnCollisionEnter(Collision collision)
    {
    }

    public void OnTriggerEnter(Collider collision)
    {
        // Ignores contacts while the game is stopped, during the 0.25 s window, or while disabled.
        if (!TennisGamePhysics.instance.isGameRunning || Time.time < lastTriggerTime || canCheckTrigger == false)
        {
            return;
        }


        lastTriggerTime = Time.time + .25f;
        if (IsServiceRunning(collision.gameObject.name))
        {
            return;
        }

        // Outside the serve, net contacts do not change the rally.
        if (collision.gameObject.name == "Net1Trigger")
        {
            return;
        }

        if (!isValidShot)
        {
            CheckForValidHit(collision.gameObject.name);
        }
        else
        {
            CheckForPoints();
        }
    }
}
