/*
 * Runs a tennis rally from the ball's own component: it places the ball for each serve, turns a
 * stored swipe into the user's shot, fires the AI's serve and returns from timed proximity checks,
 * moves both players, and keeps the score. Control begins in InitConfig or StartBallService, and
 * Update then polls distances every frame to decide who hits next. Several flags pass the rally
 * between methods: isAITurnToPlay says whose shot is due, isServiceUsed marks whether the serve
 * has been struck, and isGameRunning marks a live rally. StopBallService must follow
 * StartBallService, because the serve setup changes the collider's bounciness and the body's
 * constraints, and StopBallService puts them back.
 */
using UnityEngine;
using System.Collections;

public class TennisGamePhysics : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, not Awake. Other components that read it before this object's first Start
    /// will see null.
    /// </summary>
    public static TennisGamePhysics instance;

    public bool isLevelCompleted;
    public bool isUserWins;
    /// <summary>
    /// Index 0 is the left-side serve marker and index 1 the right-side one, which matches the
    /// indices passed to AnimateServicePlane.
    /// </summary>
    public GameObject[] servicePlane;

    public Animation racketAnimation;
    public Animation racketaAnimationUser;
    public TrailRenderer trail;
    public GameObject ball;
    public GameObject baseLine1;
    public GameObject baseLine2;

    public GameObject net;

    public GameObject userPlayer;
    public GameObject AIPlayer;

    /// <summary>
    /// Index 0 is the left serve spot and index 1 the right. aiServicePoints follows the same
    /// order.
    /// </summary>
    public Transform[] playerServicePoints;
    public Transform[] aiServicePoints;
    public Transform ballPosition;
    /// <summary>
    /// Shared scratch value. Each hit method rebuilds it from GetHeightFactor before adding its own
    /// terms, so a value left over from an earlier shot is never reused.
    /// </summary>
    private float heightFactor;

    /// <summary>
    /// Written by UserHitTurn and read by AIHitTurn to choose the AI's reply tier. On HARD it is
    /// stored 20 higher than the shot's real power.
    /// </summary>
    public float userShotPower;
    public float AIShotPower;

    /// <summary>
    /// Ends of the range that a swipe speed from 0.01 to 1 is mapped onto in UserHitTurn.
    /// </summary>
    private float maxPower = 95f;
    private float minPower = 60f;

    private float power;

    public enum DifficultyLevel
    {
        EASY,
        MEDIUM,
        HARD

    }

    public enum ServiceTurn
    {
        PLAYER,
        AI
    }

    public enum ServiceSide
    {
        LEFT,
        RIGH
    }

    public DifficultyLevel difficultyLevel = DifficultyLevel.EASY;

    public bool isAITurnToPlay = false;
    public bool isAiServiceAnimationOver = false;
    public bool isGameRunning = false;

    public bool canPlayGame = false;
    /// <summary>
    /// Set to PLAYER with a LEFT side by InitConfig. SetUserPointsData flips the side after each
    /// point and swaps the server after each game.
    /// </summary>
    internal ServiceTurn serviceTurn = ServiceTurn.PLAYER;
    internal ServiceSide serviceSide = ServiceSide.LEFT;
    /// <summary>
    /// False from StartBallService until StopBallService, meaning the serve has not yet been
    /// struck.
    /// </summary>
    internal bool isServiceUsed = false;
    internal int countServiceFault = 0;

    bool isRacketPositionPlayed;
    bool isRacketHitPlayed;

    void OnEnable()
    {
        isGameRunning = false;
        canPlayGame = false;
        // Subscribed here and removed in OnDisable, so swipes are only recorded while the
        // component is enabled.
        SwipeControler.onSwipe += OnSwipe;
        isUserWins = false;
    }
    void OnDisable()
    {
        // This stops only coroutines started on this component. The hover and serve-plane
        // animations run on Coroutines.instance and are not stopped here.
        StopAllCoroutines();
        canPlayGame = false;
        SwipeControler.onSwipe -= OnSwipe;
    }
    void Start()
    {
        isGameRunning = false;
        instance = this;
    }

    void ClampPosition()
    {
        float newY = Mathf.Clamp(transform.position.y, 0f, 12f);
        transform.position = new Vector3(transform.position.x, newY, transform.position.z);
    }

    /// <summary>
    /// Drive the AI's run to the net. canMoveToNet is set by a hard user shot, and canReverseToNet
    /// by a soft one or by the 5-second timer. The is* flags make sure each timer starts only once
    /// per phase.
    /// </summary>
    bool canMoveToNet = false;
    bool isMovedToNet = false;
    bool isReversedToNet = false;
    bool canReverseToNet = false;
    /// <summary>
    /// Ends the forward run after 5 seconds and starts the retreat. Clearing canMoveToNet is
    /// required, because the reverse branch in Update only runs while it is false.
    /// </summary>
    IEnumerator WaitForMoveReverse()
    {
        yield return new WaitForSeconds(5f);
        canReverseToNet = true;
        canMoveToNet = false;
        isMovedToNet = false;
    }

    /// <summary>
    /// Ends the retreat after 5 seconds. Once both flags are clear, Update falls back to easing the
    /// AI toward its baseline.
    /// </summary>
    IEnumerator WaitForMoveForward()
    {
        yield return new WaitForSeconds(5f);
        canReverseToNet = false;
        isReversedToNet = false;
    }

    float difficultyFactor = 0f;
    void Update()
    {
        // While the AI's serve is pending, the ball's X and Z are frozen and bounciness is 1. This
        // clamp keeps the toss bouncing in place at no more than 18 units per second vertically.
        if (isAITurnToPlay && !isServiceUsed)
        {
            float yClamp = Mathf.Clamp(GetComponent<Rigidbody>().velocity.y, -18, 18);
            GetComponent<Rigidbody>().velocity = new Vector3(0, yClamp, 0);
        }
        // Nothing below runs before a match starts, or during the AI's pending serve once a point
        // has ended.
        if ((isAITurnToPlay && !isGameRunning) || !canPlayGame) return;
        // Pressing the A key restarts the current serve.
        if (Input.GetKeyDown("a"))
        {
            OnReset();
            StartBallService();
        }
        if (isAITurnToPlay)
        {
            // The AI tracks the ball sideways at a random, difficulty-based rate while the user
            // drifts back to baseLine1. On the user's turn, the AI only recentres once its serve
            // walk-back has finished.
            HorizontalMovement(AIPlayer, GetDifficultyInMovement());
            MoveToNormalPosition(userPlayer, baseLine1);
        }
        else
        {
            if (isAiServiceAnimationOver)
            {
                MoveToNormalPosition(AIPlayer, baseLine2);

            }
        }
        // The user always tracks the ball sideways at a rate of 5 × deltaTime per frame, whoever's
        // turn it is.
        HorizontalMovement(userPlayer, Time.deltaTime * 5f);

        // A net run only starts after CourtColliders reports the serve over, so a hard serve
        // return cannot trigger it early.
        if (canMoveToNet && !canReverseToNet && CourtColliders.instance.isServiceOver)
        {
            VerticalMovementOfAI();
            if (!isMovedToNet)
            {
                isMovedToNet = true;
                StartCoroutine(WaitForMoveReverse());
            }
        }
        else if (canReverseToNet && !canMoveToNet)
        {
            ReverseVerticalMovementOfAI();
            if (!isReversedToNet)
            {
                isReversedToNet = true;
                StartCoroutine(WaitForMoveForward());
            }
        }
        else
        {
            if (isAiServiceAnimationOver)
            {
                MoveToNormalPosition(AIPlayer, baseLine2);
            }
        }

        // Three nested zones are checked around the AI, each needing isAITurnToPlay. Within 3
        // units on every axis it hits. Within 9 in z it plays the swing animation once. Within 45
        // in z it plays the ready pose once. AIHitTurn clears both animation flags for the next
        // rally.
        if (Mathf.Abs(AIPlayer.transform.position.z - transform.position.z) < 3f &&
            Mathf.Abs(AIPlayer.transform.position.x - transform.position.x) < 3f &&
            Mathf.Abs(AIPlayer.transform.position.y - transform.position.y) < 3f
            && isAITurnToPlay)
        {
            // If AIHitTurn returns early because the serve is not over or the ball is above 8,
            // isAITurnToPlay stays true and the hit is tried again next frame.
            AIHitTurn();
        }
        else if (!isRacketHitPlayed
            && Mathf.Abs(AIPlayer.transform.position.z - transform.position.z) < 9f
            && Mathf.Abs(AIPlayer.transform.position.x - transform.position.x) < 3f
            && isAITurnToPlay
            && Mathf.Abs(AIPlayer.transform.position.y - transform.position.y) < 3f)
        {
            racketAnimation.CrossFade("Racket_BallHit");
            isRacketHitPlayed = true;
        }
        else if (Mathf.Abs(AIPlayer.transform.position.z - transform.position.z) < 45f
        && isAITurnToPlay &&
        !isRacketPositionPlayed)
        {
            racketAnimation.CrossFade("Racket_BallHit_Position");
            isRacketPositionPlayed = true;
        }

        // The swipe stays stored until the user is within 20 units of the ball in z. A swipe made
        // early is therefore kept and used on arrival. The isServiceUsed term lets a swipe serve
        // before the rally is running.
        if ((isGameRunning || !isServiceUsed)
            && Mathf.Abs(userPlayer.transform.position.z - transform.position.z) < 20f
            && !isAITurnToPlay
            && lastSwipeDirection != Vector3.zero)
        {
            UserHitTurn(lastSwipeDirection, lastSwipeSpeed, lastSwipeDistance);
            racketaAnimationUser.CrossFade("Racket_BallHit");
            // Clearing the swipe makes each swipe produce at most one hit.
            lastSwipeDirection = Vector3.zero;
        }

    }

    void LateUpdate()
    {
        if (isAITurnToPlay && !isGameRunning)
        {
            return;
        }
        if (isAiServiceAnimationOver)
        {
            // The AI is rolled 180° about z whenever the ball's x is lower than its own. While the
            // serve walk-back runs, its serve pose is left as set.
            if ((AIPlayer.transform.position.x - transform.position.x) > 0)
            {
                AIPlayer.transform.eulerAngles = new Vector3(0, 0, 180);
            }
            else
            {
                AIPlayer.transform.eulerAngles = new Vector3(0, 0, 0);
            }

        }
    }

    public void InitConfig()
    {

        instance.isUserWins = false;
        GuiHandler.instance.panelInGame.SetActive(true);
        GuiHandler.instance.inGameView.AnimateLabels();
        CameraMovement.instance.enabled = true;

        // The camera is placed at a fixed start position before the first serve. The player then
        // serves from the left with all points and games at zero.
        CameraMovement.instance.transform.position = new Vector3(-7f, 9.3f, -65f);
        canPlayGame = true;
        servicePlane[0].SetActive(false);
        servicePlane[1].SetActive(false);
        ResetUserPointsData();
        countServiceFault = 0;
        serviceSide = ServiceSide.LEFT;
        serviceTurn = ServiceTurn.PLAYER;
        StartBallService();
    }

    public void OnReset()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().isKinematic = false;
        isAITurnToPlay = false;
        canMoveToNet = false;
        lastSwipeDirection = Vector3.zero;
    }

    /// <summary>
    /// The player must land in the matching "…ServiceCourt2" collider and the AI in
    /// "…ServiceCourt1". Names are compared exactly, so any other collider name, or null, counts as
    /// a fault.
    /// </summary>
    public bool IsServiceFault(string colliderName)
    {
        bool isFault = false;

        if (serviceTurn == ServiceTurn.PLAYER)
        {
            if (colliderName != "LeftServiceCourt2" && serviceSide == ServiceSide.LEFT)
            {
                isFault = true;
            }
            else if (colliderName != "RightServiceCourt2" && serviceSide == ServiceSide.RIGH)
            {
                isFault = true;
            }
        }
        else if (serviceTurn == ServiceTurn.AI)
        {
            if (colliderName != "LeftServiceCourt1" && serviceSide == ServiceSide.LEFT)
            {
                isFault = true;
            }
            else if (colliderName != "RightServiceCourt1" && serviceSide == ServiceSide.RIGH)
            {
                isFault = true;
            }
        }
        return isFault;
    }

    /// <summary>
    /// Index 0 holds the user's score and index 1 the AI's. playerPoints holds 0/15/30/40, with 50
    /// meaning advantage. playerWins counts games.
    /// </summary>
    int[] playerPoints = new int[2];
    int[] playerWins = new int[2];
    public void SetUserPointsData(ServiceTurn toWhom)
    {
        // userTo is the index of the side that won the point, not always the user. When toWhom is
        // AI, it is 1.
        int userTo = 0;
        int otherTo = 1;
        SoundManager.instance.PlayClapSound();
        if (toWhom == ServiceTurn.AI)
        {
            otherTo = 0;
            userTo = 1;
        }

        isGameRunning = false;
        trail.enabled = false;
        countServiceFault = 0;
        // The steps are 0→15→30 by adding 15, 30→40 by adding 10, and 40 with the opponent also on
        // 40 → 50 (advantage).
        if (playerPoints[userTo] < 30)
        {
            playerPoints[userTo] = playerPoints[userTo] + 15;
        }
        else if (playerPoints[userTo] < 40)
        {
            playerPoints[userTo] = playerPoints[userTo] + 10;
        }
        else if (playerPoints[userTo] == 40 && playerPoints[otherTo] == 40)
        {
            playerPoints[userTo] = playerPoints[userTo] + 10;
        }
        else
        {
            // Reached once the winner already has 40 or more and it is not 40-40. A lead wins the
            // game (for example 40-30, or 50-40). Trailing, as at 40-50, returns both sides to 40
            // (deuce).
            if (playerPoints[userTo] > playerPoints[otherTo])
            {
                CameraMovement.instance.SetCamera();
                playerWins[userTo]++;
                playerPoints[0] = playerPoints[1] = 0;
                // Two games win the match. The game counters are cleared before the win panel is
                // shown.
                if (playerWins[userTo] == 2)
                {
                    playerWins[0] = playerWins[1] = 0;
                    ShowWinnerUser(userTo);
                    return;
                }
                else
                {
                    // A new game swaps the server and starts on the left. The early return skips
                    // the side toggle below.
                    serviceTurn = GetAlternateUser(serviceTurn);
                    serviceSide = ServiceSide.LEFT;
                    GuiHandler.instance.ShowGameScore(playerPoints, playerWins);

                    return;
                }
            }
            else if (playerPoints[otherTo] > playerPoints[userTo])
            {
                playerPoints[userTo] = playerPoints[otherTo] = 40;
                //Wait For Next Point
            }

        }
        // Every point that does not end a game alternates the serve side.
        if (serviceSide == ServiceSide.LEFT)
        {
            serviceSide = ServiceSide.RIGH;
        }
        else
        {
            serviceSide = ServiceSide.LEFT;
        }
        GuiHandler.instance.ShowGameScore(playerPoints, playerWins);
    }

    public Transform gameBase;
    public void ResetService()
    {
        StartBallService();
    }

    public ServiceTurn GetAlternateUser(ServiceTurn turn)
    {
        if (turn == ServiceTurn.AI)
        {
            return ServiceTurn.PLAYER;
        }
        return ServiceTurn.AI;
    }

    void ShowWinnerUser(int winner)
    {
        // Index 1 is the AI, shown as "Bot". A user win adds 100, 200 or 300 lifetime score for
        // EASY, MEDIUM or HARD.
        string userName = PlayerPrefs.GetString("UserName");
        if (winner == 1)
        {
            userName = "Bot";
        }
        else
        {
            int addScore = 300;
            if (difficultyLevel == DifficultyLevel.EASY)
            {
                addScore = 100;
            }
            else if (difficultyLevel == DifficultyLevel.MEDIUM)
            {
                addScore = 200;
            }
            GameManager.instance.UpdateLifeTimeScore(addScore);
            isUserWins = true;
        }
        isLevelCompleted = true;
        GuiHandler.instance.ShowUserWinPanel(userName);
        GuiHandler.instance.panelInGame.SetActive(false);
    }

    /// <summary>
    /// Picks the serve spot from the server and side. Index 0 is LEFT and 1 is RIGH for both
    /// arrays.
    /// </summary>
    Vector3 getServicePosition()
    {
        Vector3 servicePosition = Vector3.zero;
        if (serviceTurn == ServiceTurn.PLAYER)
        {
            if (serviceSide == ServiceSide.LEFT)
            {
                servicePosition = playerServicePoints[0].position;
            }
            else
            {
                servicePosition = playerServicePoints[1].position;
            }
        }
        else
        {
            if (serviceSide == ServiceSide.LEFT)
            {
                servicePosition = aiServicePoints[0].position;
            }
            else
            {
                servicePosition = aiServicePoints[1].position;
            }
        }
        return servicePosition;
    }

    private void StartBallService()
    {
        AIPlayer.transform.position = baseLine2.transform.position;
        trail.enabled = false;
        canMoveToNet = false;
        Vector3 servicePosition = getServicePosition();

        // The collider's bounciness is saved so StopBallService can restore it. Setting it to 1
        // with X and Z frozen lets the ball bounce straight up and down during the toss.
        PhysicMaterial mat = transform.GetComponent<SphereCollider>().material;
        bounciness = mat.bounciness;
        mat.bounciness = 1f;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        isServiceUsed = false;
        transform.position = servicePosition;

        lastSwipeDirection = Vector3.zero;
        isAITurnToPlay = false;
        if (serviceTurn == ServiceTurn.AI)
        {
            isAITurnToPlay = true;
            // The AI's serve runs by timer (WaitForHit). The AI is tilted 30° or 150° about z by
            // side and placed 1 unit behind its serve spot.
            StartCoroutine(WaitForHit());

            if (serviceSide == ServiceSide.LEFT)
            {
                AIPlayer.transform.eulerAngles = new Vector3(0, 0, 30);
                AIPlayer.transform.position = aiServicePoints[0].position + new Vector3(0f, 0, 1f);
            }
            else
            {
                AIPlayer.transform.eulerAngles = new Vector3(0, 0, 150);
                AIPlayer.transform.position = aiServicePoints[1].position + new Vector3(0f, 0, 1f);

            }
            userPlayer.transform.position = baseLine1.transform.position;
        }
        else
        {
            // On the user's serve, the ball is made kinematic and hovers through
            // ServiceTimeBallAnimation until a swipe calls StopBallService.
            isAiServiceAnimationOver = true;
            if (serviceSide == ServiceSide.LEFT)
            {
                Coroutines.instance.StartCoroutine(Coroutines.instance.AnimateServicePlane(0));
            }
            else
            {
                Coroutines.instance.StartCoroutine(Coroutines.instance.AnimateServicePlane(1));
            }
            userPlayer.transform.position = baseLine1.transform.position;
            MoveToNormalPosition(AIPlayer, baseLine2);
            GetComponent<Rigidbody>().isKinematic = true;
            Coroutines.instance.StartCoroutine(ServiceTimeBallAnimation());
        }
        CourtColliders.instance.isValidShot = false;
    }


    /// <summary>
    /// Timeline: ready pose at 1 s, swing at 1.6 s, contact at 1.75 s. Clearing
    /// isAiServiceAnimationOver holds off baseline recentring and facing updates while the AI walks
    /// back.
    /// </summary>
    IEnumerator WaitForHit()
    {
        yield return new WaitForSeconds(1f);
        racketAnimation.CrossFade("Racket_BallHit_Position");
        yield return new WaitForSeconds(0.6f);
        racketAnimation.CrossFade("Racket_BallHit");
        yield return new WaitForSeconds(0.15f);
        isAiServiceAnimationOver = false;

        AIServiceHit();
        StopBallService();

        // Walk-back time is 1.6 s on EASY, 1 s on MEDIUM and 0.5 s on HARD.
        float time = 0.5f;
        if (difficultyLevel == DifficultyLevel.EASY)
        {
            time = 1.6f;
        }
        else if (difficultyLevel == DifficultyLevel.MEDIUM)
        {
            time = 1f;
        }
        StartCoroutine(WaitForAIRacketAnimation(time));
    }

    /// <summary>
    /// t grows by deltaTime / time each frame. Because each Lerp starts from the AI's current spot,
    /// the AI covers most of the gap early, and reaches the baseline exactly when t reaches 1.
    /// </summary>
    IEnumerator WaitForAIRacketAnimation(float time)
    {
        float t = 0.0f;
        float d = 1f / time;
        Vector3 position;

        while (t < 1f)
        {
            t += d * Time.deltaTime;
            position.x = Mathf.Lerp(AIPlayer.transform.position.x, baseLine2.transform.position.x, t);
            position.z = Mathf.Lerp(AIPlayer.transform.position.z, baseLine2.transform.position.z, t);
            AIPlayer.transform.position = new Vector3(position.x, AIPlayer.transform.position.y, position.z);
            yield return 0;
        }
        isAiServiceAnimationOver = true;
    }

    /// <summary>
    /// The ball is placed 2 units below the AI's serve spot and launched toward the player's serve
    /// spot on the same side. The int Random.Range gives a speed of 56 to 59, the lift is 0.205 to
    /// 0.215, and the sideways offset is skewed differently for each side.
    /// </summary>
    void AIServiceHit()
    {
        if (serviceSide == ServiceSide.LEFT)
        {
            transform.position = aiServicePoints[0].position + new Vector3(0f, -2f, 0);
        }
        else
        {
            transform.position = aiServicePoints[1].position + new Vector3(0f, -2f, 0);
        }
        float serviceHeightFactor = Random.Range(0.205f, 0.215f);
        float winForceFactor;

        float moveForceFactor = Random.Range(56, 60);
        Vector3 direction;
        CourtColliders.instance.isValidShot = false;
        heightFactor = GetHeightFactor();
        if (serviceSide == ServiceSide.LEFT)
        {
            winForceFactor = Random.Range(-0.180f, 0.025f);
            direction = (playerServicePoints[0].position - aiServicePoints[0].position).normalized;
        }
        else
        {
            winForceFactor = Random.Range(-0.025f, 0.170f);
            direction = (playerServicePoints[1].position - aiServicePoints[1].position).normalized;
        }
        GetComponent<Rigidbody>().velocity = new Vector3(direction.x + winForceFactor, direction.y + serviceHeightFactor, direction.z) * moveForceFactor;
        // Handing the turn to the user here keeps Update's AI hit zones from firing on the AI's
        // own serve.
        isAITurnToPlay = false;
    }

    /// <summary>
    /// Ends either serve. It restores the saved bounciness, frees the body and marks the serve
    /// used. Stopping Coroutines.instance's coroutines ends the hover and the serve-plane
    /// animations.
    /// </summary>
    void StopBallService()
    {
        trail.enabled = true;
        isGameRunning = true;
        CourtColliders.instance.isServiceOver = false;
        PhysicMaterial mat = transform.GetComponent<SphereCollider>().material;
        mat.bounciness = bounciness;

        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        isServiceUsed = true;
        SoundManager.instance.PlayServiceHitSound();
        Coroutines.instance.StopAllCoroutines();
        servicePlane[0].SetActive(false);
        servicePlane[1].SetActive(false);
    }

    /// <summary>
    /// Loops until Coroutines.instance's coroutines are stopped. The ball jitters ±0.025 in x and
    /// bobs ±0.1 in y around where it started.
    /// </summary>
    IEnumerator ServiceTimeBallAnimation()
    {
        Vector3 oldPosition = transform.position;
        while (true)
        {
            float newPositionX = Random.Range(oldPosition.x - 0.025f, oldPosition.x + 0.025f);
            float newPositionY = oldPosition.y + (Mathf.Sin(Time.time * 5) * 0.1f);
            transform.position = new Vector3(newPositionX, newPositionY, oldPosition.z);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Turns off CourtColliders trigger checks for 0.2 s after each hit.
    /// </summary>
    IEnumerator WaitForCanHit()
    {
        CourtColliders.instance.canCheckTrigger = false;
        yield return new WaitForSeconds(0.2f);
        CourtColliders.instance.canCheckTrigger = true;
    }

    /// <summary>
    /// Lift is higher for a lower ball. The height is clamped to 2..6 and mapped to 0.1..0. For
    /// example, y = 4 gives (1 − 0.5) / 10 = 0.05.
    /// </summary>
    float GetHeightFactor()
    {
        float yPositionClamp = Mathf.Clamp(transform.position.y, 2f, 6f);
        float heightFactor = (1 - ((yPositionClamp - 2f) / (6f - 2f))) / 10;

        return heightFactor;
    }

    float GetCurrentDistanceFromBaseLine(int line)
    {
        float distance;
        if (line == 1)
        {
            distance = (baseLine1.transform.position - AIPlayer.transform.position).magnitude;
        }
        else
        {
            distance = (baseLine2.transform.position - userPlayer.transform.position).magnitude;
        }

        return distance;
    }

    /// <summary>
    /// Distance from 42 to 77 maps to a speed multiplier from 0.7 to 1.0. For example, 59.5 gives
    /// 0.7 + 0.3 × 0.5 = 0.85. Shots from closer are slowed.
    /// </summary>
    float GetPlayerDistanceFactor()
    {
        float distanceClamp = Mathf.Clamp(GetCurrentDistanceFromBaseLine(2), 42f, 77f);

        distanceClamp = 0.7f + (0.3f * (distanceClamp - 42f) / (77f - 42f));
        return distanceClamp;
    }

    float GetAIPlayerDistanceFactor()
    {
        float distanceClamp = Mathf.Clamp(GetCurrentDistanceFromBaseLine(1), 42f, 77f);

        distanceClamp = 0.7f + (0.3f * (distanceClamp - 42f) / (77f - 42f));
        return distanceClamp;
    }

    /// <summary>
    /// Replies by tier of the user's last shot power. Below 32, the AI hits a high 70–79 and
    /// retreats. Below 70 it uses 65–69, and below 75 it uses 68–69. Any harder shot gets a soft
    /// 43–49 lob with +0.35 lift and sends the AI to the net.
    /// </summary>
    void AIHitTurn()
    {
        if (!CourtColliders.instance.isServiceOver) return;
        SoundManager.instance.PlayBallHItSound();

        // The ball is not returned when above 8 units. The hit sound above has already played by
        // this point.
        if (transform.position.y > 8) return;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().isKinematic = false;
        CourtColliders.instance.isValidShot = false;
        Vector3 direction = (userPlayer.transform.position - AIPlayer.transform.position).normalized;

        heightFactor = GetHeightFactor();

        if (userShotPower < 32f)
        {
            AIShotPower = Random.Range(70, 80);
            heightFactor += 0.1f;
            canReverseToNet = true;
        }
        else if (userShotPower < 70f)
        {
            AIShotPower = Random.Range(65, 70);
            heightFactor += Random.Range(0.06f, 0.09f);
        }
        else if (userShotPower < 75f)
        {
            AIShotPower = Random.Range(68, 70);
            heightFactor += Random.Range(0.07f, 0.09f);
        }
        else
        {
            AIShotPower = Random.Range(43, 50);
            heightFactor += 0.350f;
            canMoveToNet = true;
        }
        isRacketPositionPlayed = false;
        isRacketHitPlayed = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        // HARD ignores the tiers above. It always uses power 80 with a flat direction and a height
        // from addHardDifficultyFactor. The divisor is 1.25 when more than 20 units from the net
        // and 1.1 when closer.
        if (difficultyLevel == DifficultyLevel.HARD)
        {
            AIShotPower = 80;
            direction.y = 0f;
            if (Mathf.Abs(AIPlayer.transform.position.z - net.transform.position.z) > 20f)
            {
                heightFactor = (addHardDifficultyFactor()) / 1.25f;

            }
            else
            {
                heightFactor = (addHardDifficultyFactor()) / 1.1f;
            }
        }
        else
        {
            heightFactor -= addDistanceHeightFactor();
        }


        // The final velocity is direction plus lift and a sideways error, scaled by power and the
        // distance factor. Setting isAITurnToPlay false passes the next shot to the user.
        GetComponent<Rigidbody>().velocity = new Vector3(direction.x + GetDifficultyFactor(), direction.y + heightFactor, direction.z) * AIShotPower * GetAIPlayerDistanceFactor();
        isAITurnToPlay = false;
        StartCoroutine(WaitForCanHit());
    }

    /// <summary>
    /// Mathf.Lerp clamps t, so lift falls from 0.25 at ground level to 0.05 at 5 or more units up.
    /// </summary>
    float addHardDifficultyFactor()
    {
        float distanceFromGround = Mathf.Abs(gameBase.position.y - (transform.position.y));
        float heightOffset = Mathf.Lerp(0.25f, 0.05f, distanceFromGround / 5f);
        return heightOffset;
    }

    /// <summary>
    /// Sideways aim error: EASY is uniform in ±0.05. MEDIUM and HARD pick a random sign with a
    /// magnitude of 0.05–0.08 or 0.08–0.1. Int Random.Range(0, 2) returns 0 or 1.
    /// </summary>
    float GetDifficultyFactor()
    {
        if (difficultyLevel == DifficultyLevel.EASY)
        {
            difficultyFactor = Random.Range(-0.050f, 0.050f);
        }
        else if (difficultyLevel == DifficultyLevel.MEDIUM)
        {
            if (Random.Range(0, 2) == 0)
            {
                difficultyFactor = Random.Range(-0.080f, -0.050f);
            }
            else
            {
                difficultyFactor = Random.Range(0.050f, 0.080f);
            }
        }
        else
        {
            if (Random.Range(0, 2) == 0)
            {
                difficultyFactor = Random.Range(-0.100f, -0.080f);
            }
            else
            {
                difficultyFactor = Random.Range(0.080f, 0.100f);
            }
        }
        return difficultyFactor;
    }

    float difficultyInMovement;

    /// <summary>
    /// Returns a per-frame Lerp fraction. For example, at 60 fps with a draw of 10 the AI closes
    /// about 17% of the sideways gap each frame. A higher minimum makes HARD faster on average.
    /// </summary>
    float GetDifficultyInMovement()
    {
        if (difficultyLevel == DifficultyLevel.EASY)
        {
            difficultyInMovement = Random.Range(6f, 13f);
        }
        else if (difficultyLevel == DifficultyLevel.MEDIUM)
        {
            difficultyInMovement = Random.Range(7f, 13f);
        }
        else
        {
            difficultyInMovement = Random.Range(8f, 13f);
        }
        return Time.deltaTime * difficultyInMovement;
    }
    bool IsBallInRange()
    {
        return (Vector3.Distance(transform.position, userPlayer.transform.position) - 10f <
            Vector3.Distance(transform.position, net.transform.position));
    }
    Vector3 lastSwipeDirection;
    float lastSwipeSpeed;
    float lastSwipeDistance;
    float bounciness;

    /// <summary>
    /// Upward swipes are stored only on the user's turn. Update then waits for the user to reach
    /// the ball before using them.
    /// </summary>
    void OnSwipe(Vector3 direction, float speed, float distance)
    {
        if (isAITurnToPlay || direction.y < 0f) return;
        lastSwipeDirection = direction;
        lastSwipeDistance = distance;
        lastSwipeSpeed = speed;
    }

    /// <summary>
    /// Extra forward push when the ball is low. It goes from 0.05 at ground level to 0 at 5 units,
    /// then to −0.03 at 10 units and beyond, since Lerp clamps. For example, 2.5 units gives 0.025.
    /// </summary>
    public float addDistanceHeightFactor()
    {
        float distanceFromGround = Mathf.Abs(gameBase.position.y - (transform.position.y));
        if (distanceFromGround < 5f)
        {
            return Mathf.Lerp(0.05f, 0f, distanceFromGround / 5f);
        }
        return Mathf.Lerp(0f, -0.030f, (distanceFromGround - 5f) / 5f);
    }

    void UserHitTurn(Vector3 direction, float speed, float distance)
    {
        // The first swipe of the user's serve ends the serve setup. Later swipes just play the hit
        // sound.
        if (!isServiceUsed)
        {
            StopBallService();
        }
        else
        {
            SoundManager.instance.PlayBallHItSound();
        }
        // Ball height above 8 blocks any hit. On the AI's serve, the user also cannot hit until
        // CourtColliders sets isServiceOver.
        if (transform.position.y > 8 ||

            (!CourtColliders.instance.isServiceOver &&
            !isAITurnToPlay &&
            serviceTurn == ServiceTurn.AI)
        )
            return;
        CourtColliders.instance.isValidShot = false;

        // Maps swipe speed 0.01..1 linearly onto 60..95. For example, speed 0.5 gives 60 + 0.49 ×
        // 35 / 0.99 ≈ 77.3.
        power = minPower + ((speed - 0.01f) * (maxPower - minPower) / (1.0f - 0.01f));
        heightFactor = GetHeightFactor();

        // Each of the three branches adds the same (1 − speed) / 8. Speed 0.5 therefore adds
        // 0.0625.
        if (speed < 0.3)
        {
            heightFactor += (1 - speed) / 8;
        }
        else if (speed < 0.5)
        {
            heightFactor += (1 - speed) / 8;
        }
        else
        {
            heightFactor += (1 - speed) / 8;
        }

        // A slow, long swipe becomes a lob with +0.5 lift and power 30 + (distance − 200) / 40. A
        // distance of 600 gives power 40.
        if (speed <= 0.1 && distance > 200f)
        {
            heightFactor += 0.5f;
            power = 30f + ((distance - 200) * 10f / 400);
        }

        if (difficultyLevel == DifficultyLevel.HARD)
        {
            userShotPower = power + 20f;
        }
        else
        {
            userShotPower = power;
        }

        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().isKinematic = false;
        // Whatever the swipe, the forward part ends up between 0.05 and 1, because direction.y
        // becomes the ball's z in the rally velocity below.
        direction.y = Mathf.Clamp(direction.y, 0.05f, 1.0f);
        direction.z += addDistanceHeightFactor() / 1.5f;
        // On the user's serve the swipe's direction is ignored. A fixed forward vector with random
        // sideways aim is used at about 71 power, and its stored value puts the AI's reply in the
        // third tier.
        if (!CourtColliders.instance.isServiceOver)
        {
            userShotPower = Random.Range(71, 71.5f);
            float xDirection;
            if (serviceSide == ServiceSide.LEFT)
            {
                // READ DIFFICULTY directionX
                if (difficultyLevel == DifficultyLevel.EASY || difficultyLevel == DifficultyLevel.MEDIUM)
                {
                    xDirection = Random.Range(0.15f, 0.20f);
                }
                else
                {
                    xDirection = Random.Range(0.15f, 0.25f);
                }
            }
            else
            {
                // READ DIFFICULTY directionX
                if (difficultyLevel == DifficultyLevel.EASY || difficultyLevel == DifficultyLevel.MEDIUM)
                {
                    xDirection = Random.Range(-0.22f, -0.15f);
                }
                else
                {
                    xDirection = Random.Range(-0.25f, -0.15f);
                }
            }

            GetComponent<Rigidbody>().velocity = new Vector3(xDirection, 0.11f, 0.85f) * userShotPower
                * GetPlayerDistanceFactor();
        }
        else
        {
            if (difficultyLevel == DifficultyLevel.HARD)
            {
                userShotPower = 80;
                direction.z = 0f;
                heightFactor = Mathf.Clamp(((addHardDifficultyFactor() / 1.25f)), 0f, 0.2f);
            }
            // The swipe's axes are remapped: x stays sideways, swipe y becomes the ball's z
            // (forward), and swipe z plus the lift becomes the ball's y.
            GetComponent<Rigidbody>().velocity = new Vector3(direction.x, direction.z + heightFactor, direction.y) * userShotPower * GetPlayerDistanceFactor();
            Debug.Log("hit");
        }
        // Passing the turn to the AI arms Update's AI hit zones for the return.
        isAITurnToPlay = true;
        StartCoroutine(WaitForCanHit());
    }

    /// <summary>
    /// x follows the ball's x at the rate given by difficulty. y follows gradually, clamped to
    /// 1..7.
    /// </summary>
    void HorizontalMovement(GameObject player, float difficulty)
    {
        float newPlayerX = Mathf.Lerp(player.transform.position.x, ball.transform.position.x, difficulty);

        float newPlayerY = Mathf.Lerp(player.transform.position.y, ball.transform.position.y, Time.deltaTime * 5f);
        newPlayerY = Mathf.Clamp(newPlayerY, 1f, 7f);
        player.transform.position = new Vector3(newPlayerX, newPlayerY, player.transform.position.z);
    }

    void VerticalMovementOfAI()
    {
        float zDirection = Mathf.Lerp(AIPlayer.transform.position.z, 4f, Time.deltaTime);
        AIPlayer.transform.position = new Vector3(AIPlayer.transform.position.x, AIPlayer.transform.position.y, zDirection);
    }

    void ReverseVerticalMovementOfAI()
    {
        float zDirection = Mathf.Lerp(AIPlayer.transform.position.z, (baseLine2.transform.position.z), Time.deltaTime * 2f);
        AIPlayer.transform.position = new Vector3(AIPlayer.transform.position.x, AIPlayer.transform.position.y, zDirection);
    }

    /// <summary>
    /// The AI closes the gap at deltaTime / diff per frame: 2.5 × deltaTime on EASY, about 1.8 on
    /// MEDIUM and about 1.7 on HARD. The user uses deltaTime alone. Height is never changed here.
    /// </summary>
    void MoveToNormalPosition(GameObject player, GameObject baseline)
    {
        Vector3 newPosition;
        float diff = 1f;
        if (difficultyLevel == DifficultyLevel.EASY)
        {
            diff = 0.4f;
        }
        else if (difficultyLevel == DifficultyLevel.MEDIUM)
        {
            diff = 0.55f;
        }
        else
        {
            diff = 0.6f;
        }
        if (player == AIPlayer)
        {
            newPosition.x = Mathf.Lerp(player.transform.position.x, baseline.transform.position.x, Time.deltaTime / diff);
            newPosition.z = Mathf.Lerp(player.transform.position.z, baseline.transform.position.z, Time.deltaTime / diff);
        }
        else
        {
            newPosition.x = Mathf.Lerp(player.transform.position.x, baseline.transform.position.x, Time.deltaTime);
            newPosition.z = Mathf.Lerp(player.transform.position.z, baseline.transform.position.z, Time.deltaTime);
        }
        player.transform.position = new Vector3(newPosition.x, player.transform.position.y, newPosition.z);
    }
    /// <summary>
    /// Clears points and games on both sides and hides both serve markers.
    /// </summary>
    void ResetUserPointsData()
    {
        servicePlane[0].SetActive(false);
        servicePlane[1].SetActive(false);
        isGameRunning = false;
        playerPoints[0] = 0;
        playerPoints[1] = 0;
        playerWins[0] = 0;
        playerWins[1] = 0;

    }
}
