using UnityEngine;
using tangent.tomrun.item;
using tangent.tomrun.ui.game;

/// <summary>
/// The runner. It runs along the track in platform coordinates (x = lane, -1 to 1; y = height above the track;
/// z = distance along it), put into the world by DynamicPlatform.Convert. No physics engine runs, so it moves
/// itself: forward at its speed, sideways from lane to lane, up when it jumps and down under its own gravity.
/// What it meets it finds with CheckCollision and Physics.OverlapSphere among the colliders of the track's
/// objects: items are collected, what stands in front is a crash, what stands beside it a bump, and what it
/// lands on a foothold. The player's runner (TomInGameManager.m_runner) also scores, collects, builds the track
/// ahead and reports to the manager; the friend (TomFriendController) runs, dodges and can fall.
/// </summary>
public class TomRunnerController : TomInGameObject
{
    public enum JUMPTYPE
    {
        NORMAL,
        SHOES,
        POGO,
        // the drop after a flight ends
        SPECIAL,
    }

    public enum MOVING_TYPE
    {
        WALK,
        FLY,
    }

    /// <summary>
    /// The move from lane to lane: x eases to the target lane.
    /// </summary>
    public class SideMoveData : Util.Transistor
    {
        public float GetTargetX()
        {
            return m_target;
        }
    }

    public static float sphereRadius = 0.5f;

    // speeds in track units per second; the run speeds up from base to max over speedUpDistance
    private const float baseSpeed = 15f;
    private const float maxSpeed = 30f;
    private const float speedUpDistance = 10000f;
    private const float headStartSpeedRate = 2f;
    private const float gravityAcceleration = 60f;
    private const float fastDropSpeed = 40f;
    private const float flyRiseSpeed = 10f;
    private const float friendCatchUpSpeed = 10f;
    private const float laneChangeTime = 0.2f;
    private const float rollTime = 0.7f;
    private const float bodyHeight = 2f;
    private const float pickupRadius = 1.2f;
    private const float magnetRadius = 10f;
    private const float blowupRadius = 10f;
    private const float blowupForce = 10f;
    private const float graceTime = 1f;
    private const float revivalGraceTime = 2f;
    private const float touchDelay = 0.5f;
    private const float goldPocketTime = 6f;

    public GoldPocketController m_GoldPocketController;
    public TomInGameObject m_footholdObject;
    public MOVING_TYPE m_movingType;
    public SideMoveData m_sideMoveData = new SideMoveData();
    public Vector3 gravity = -Vector3.up;
    public bool IsGoldPocket;
    public bool isDead;
    public bool isGoingDown { get { return m_velocityY < 0f; } }
    public bool isGrounded = true;
    public bool isOnTheGround { get { return isGrounded && m_footholdObject == null; } }
    public bool isTouchDelay;
    public bool running;
    // how far the friend keeps ahead of the player's runner
    public float distanceGap;
    public float moveSpeed = baseSpeed;
    public float speedRatio = 1f;
    public float stepOffset = 0.3f;

    private JUMPTYPE m_jumpType;
    private float m_velocityY;
    private float m_rollEnd;
    private bool m_slam;
    private bool m_riding;
    private bool m_headStart;
    private float m_invincibleUntil;
    private float m_touchDelayEnd;
    private float m_goldPocketEnd;
    private float m_laneFrom;
    private TomInGameObject m_jumpedOver;
    private TomFriendController m_taggedFriend;
    private Vector3 m_trackCenter;

    private GameObject m_model;
    private GameObject m_modelHolder;
    private Animator m_animator;
    private GameObject m_board;

    public TomInGameManager gameManager
    {
        get { return InGameManager.Instance as TomInGameManager; }
    }

    private bool IsPlayer
    {
        get { return gameManager != null && gameManager.m_runner == this; }
    }

    private bool IsRolling
    {
        get { return Time.time < m_rollEnd; }
    }

    #region Life cycle

    protected void Awake()
    {
        m_sideMoveData = new SideMoveData();
    }

    void Start()
    {
        if (IsPlayer)
        {
            GameUIManager.OnStartRunning += BeginRun;
        }
    }

    void OnDestroy()
    {
        GameUIManager.OnStartRunning -= BeginRun;
    }

    private void BeginRun()
    {
        Init();
        StartRun();
    }

    protected void FixedUpdate()
    {
        if (IsPlayer && running && InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
        {
            Init();
        }

        float dt = Time.deltaTime;
        if (!running || isDead || dt <= 0f)
        {
            return;
        }

        isTouchDelay = Time.time < m_touchDelayEnd;
        moveSpeed = GetSpeed(platformPos.z) * (m_headStart ? headStartSpeedRate : 1f);
        speedRatio = moveSpeed / baseSpeed;

        Vector3 prev = platformPos;
        if (distanceGap > 0f && !IsPlayer)
        {
            FollowPlayer(dt);
        }
        else
        {
            platformPos.z += moveSpeed * dt;
        }

        if (IsPlayer)
        {
            CollectItems();
        }
        if (CheckAhead(prev))
        {
            return;
        }

        platformPos.x = m_sideMoveData.Update();
        if (platformPos.x != prev.x)
        {
            CheckBeside(prev.x);
        }

        MoveVertically(dt);
        PlaceAtPlatformPos();

        if (IsPlayer)
        {
            AfterPlayerMove(prev);
        }
    }

    #endregion

    #region Starting, dying, reviving

    /// <summary>
    /// Back at the start of the track, standing, with nothing in use.
    /// </summary>
    public void Init()
    {
        if (IsGoldPocket)
        {
            IsGoldPocket = false;
            gameManager.SetGoldPocketState(false);
        }

        platformPos = Vector3.zero;
        m_sideMoveData.Move(0f, 0f, Util.Transistor.Mode.LINEAR);
        m_velocityY = 0f;
        m_jumpType = JUMPTYPE.NORMAL;
        m_movingType = MOVING_TYPE.WALK;
        m_headStart = false;
        m_rollEnd = 0f;
        m_slam = false;
        m_invincibleUntil = 0f;
        m_footholdObject = null;
        m_jumpedOver = null;
        m_taggedFriend = null;
        isDead = false;
        running = false;
        isGrounded = true;
        RideBoard(false);
        moveSpeed = GetSpeed(0f);
        speedRatio = 1f;

        if (DynamicPlatform.Instance != null)
        {
            PlaceAtPlatformPos();
        }
    }

    /// <summary>
    /// Runs on from where it stands. The player's runner sets the camera and lets the toy friend fly ahead.
    /// </summary>
    public void StartRun()
    {
        running = true;
        isDead = false;
        m_touchDelayEnd = Time.time + touchDelay;
        PlayAnimation("Run", 0.1f);

        if (IsPlayer)
        {
            if (TomInGameCamera.Instance != null && TomInGameCamera.Instance.m_target == this)
            {
                TomInGameCamera.Instance.Init();
            }
            if (gameManager.m_friend != null && gameManager.m_friend.gameObject.activeInHierarchy)
            {
                gameManager.ToyRunning();
            }
        }
    }

    private void Die()
    {
        isDead = true;
        running = false;
        PlayAnimation("Death", 0.1f);
        gameManager.OnCharacterDead(this);
    }

    /// <summary>
    /// A continue: what stood around the runner is blown away and it runs on, unhurt for a moment.
    /// </summary>
    public void Revival()
    {
        isDead = false;
        running = true;
        Blowup(transform.position);
        m_invincibleUntil = Time.time + revivalGraceTime;
        m_touchDelayEnd = Time.time + touchDelay;
        PlayAnimation("Run", 0.1f);
    }

    #endregion

    #region Model and board

    /// <summary>
    /// Holds the model under holder (the toy holder for a toy), else under the runner itself.
    /// </summary>
    public void InitModel(GameObject model, int characterID, int costumeID, GameObject holder)
    {
        if (m_model != null && m_model != model)
        {
            ReleaseModel();
        }

        m_model = model;
        m_modelHolder = holder;
        m_animator = null;
        if (model != null)
        {
            model.transform.SetParent(holder != null ? holder.transform : transform, false);
            model.SetActive(true);
            m_animator = model.GetComponentInChildren<Animator>();
        }
    }

    /// <summary>
    /// Gives the model back to the resource manager, which lends it to the lobby.
    /// </summary>
    public void ReleaseModel()
    {
        if (m_model == null)
        {
            return;
        }

        if (m_modelHolder != null)
        {
            gameManager.ReleaseToyModel(m_model);
        }
        else
        {
            gameManager.ReleaseCharacterModel(m_model);
        }
        m_model = null;
        m_animator = null;
    }

    public void InitBoard(GameObject board)
    {
        m_board = board;
        if (board != null)
        {
            board.transform.SetParent(transform, false);
            board.SetActive(m_riding);
        }
    }

    public void TryRide()
    {
        if (running && !isDead && !m_riding && !IsGoldPocket)
        {
            gameManager.TryRide();
        }
    }

    /// <summary>
    /// On the board the runner survives one crash: the crash ends the ride instead.
    /// </summary>
    public void RideBoard(bool ride)
    {
        m_riding = ride;
        if (m_board != null)
        {
            m_board.SetActive(ride);
        }
    }

    public void PlayAnimation(string name, float crossFade)
    {
        if (m_animator == null)
        {
            return;
        }

        if (crossFade == 0f)
        {
            m_animator.Play(name, -1, 0f);
        }
        else
        {
            m_animator.CrossFade(name, crossFade);
        }
    }

    public void SetFocus(bool focus)
    {
        if (m_animator != null)
        {
            m_animator.SetBool("Focus", focus);
        }
    }

    public void SetSpeaking(bool speaking)
    {
        if (m_animator != null)
        {
            m_animator.SetBool("Speaking", speaking);
        }
    }

    #endregion

    #region Controls

    public void Left()
    {
        ChangeLane(-1f);
    }

    public void Right()
    {
        ChangeLane(1f);
    }

    private void ChangeLane(float step)
    {
        if (!running || isDead)
        {
            return;
        }

        float from = m_sideMoveData.GetTargetX();
        float target = Mathf.Clamp(from + step, DynamicPlatform.minLineX, DynamicPlatform.maxLineX);
        if (target != from)
        {
            m_laneFrom = from;
            m_sideMoveData.Move(target, laneChangeTime, Util.Transistor.Mode.LINEAR);
        }
    }

    /// <summary>
    /// Jumps from the ground: higher in the shoes.
    /// </summary>
    public void Up()
    {
        if (!running || isDead || m_movingType == MOVING_TYPE.FLY || !isGrounded)
        {
            return;
        }

        Jump(HasRunningItem(ITEM_PREDEFINED_ID.II_SHOES) ? JUMPTYPE.SHOES : JUMPTYPE.NORMAL);
        if (IsPlayer)
        {
            gameManager.NotifyTaskManager_OnJump(platformPos.x);
        }
    }

    /// <summary>
    /// Rolls; in the air it first drops fast, and that landing shakes the ground.
    /// </summary>
    public void Down()
    {
        if (!running || isDead || m_movingType == MOVING_TYPE.FLY)
        {
            return;
        }

        if (!isGrounded)
        {
            m_velocityY = Mathf.Min(m_velocityY, -fastDropSpeed);
            m_slam = true;
        }
        m_rollEnd = Time.time + rollTime;
        PlayAnimation("Roll", 0.1f);
        if (IsPlayer)
        {
            gameManager.NotifyTaskManager_OnRoll(platformPos.x);
        }
    }

    private void Jump(JUMPTYPE type)
    {
        float height = TomInGameConfig.config.jumpHeight;
        if (type == JUMPTYPE.SHOES)
        {
            height = TomInGameConfig.config.shoesJumpHeight;
        }
        else if (type == JUMPTYPE.POGO)
        {
            height = TomInGameConfig.config.jetpackJumpHeight;
        }

        m_jumpType = type;
        m_velocityY = (float)System.Math.Sqrt(2f * gravityAcceleration * height);
        m_rollEnd = 0f;
        isGrounded = false;
        PlayAnimation("Jump", 0.1f);
    }

    private void Land()
    {
        bool slam = m_slam;
        m_slam = false;
        m_jumpType = JUMPTYPE.NORMAL;
        if (!IsRolling)
        {
            PlayAnimation("Run", 0.1f);
        }
        if (slam && IsPlayer)
        {
            gameManager.EarthquakeAttack();
            gameManager.ShakeCamera(0.3f, new Vector3(0.2f, 0.2f, 0f));
        }
    }

    #endregion

    #region Items

    public void OnMegaHeadStart(float duration)
    {
        StartFlying(true);
    }

    /// <summary>
    /// Ends what a timed item started: the ride, the jetpack's or the head start's flight.
    /// </summary>
    public void OnExpireRunningItem(int itemID)
    {
        switch ((ITEM_PREDEFINED_ID)itemID)
        {
            case ITEM_PREDEFINED_ID.T_USE_RIDE:
                RideBoard(false);
                break;
            case ITEM_PREDEFINED_ID.II_BOOSTER:
                if (!m_headStart)
                {
                    StopFlying();
                }
                break;
            case ITEM_PREDEFINED_ID.T_MEGA_HEAD_START:
                if (m_headStart)
                {
                    StopFlying();
                }
                break;
        }
    }

    private bool HasRunningItem(ITEM_PREDEFINED_ID id)
    {
        return IsPlayer && gameManager.RunningItemValidity((int)id);
    }

    private void StartFlying(bool headStart)
    {
        m_movingType = MOVING_TYPE.FLY;
        m_headStart = headStart;
        m_rollEnd = 0f;
        PlayAnimation("Fly", 0.1f);
    }

    private void StopFlying()
    {
        if (m_movingType != MOVING_TYPE.FLY)
        {
            return;
        }

        m_movingType = MOVING_TYPE.WALK;
        m_headStart = false;
        m_jumpType = JUMPTYPE.SPECIAL;
        m_velocityY = 0f;
        isGrounded = false;
        m_invincibleUntil = Time.time + graceTime;
    }

    /// <summary>
    /// The jetpack flies for the item's duration over a trail of coins; a second one lengthens the flight.
    /// </summary>
    private void StartJetpack(float duration)
    {
        if (duration <= 0f || m_headStart)
        {
            return;
        }

        PlatformBuilder builder = DynamicPlatform.Instance.m_builder;
        if (m_movingType == MOVING_TYPE.FLY)
        {
            builder.UpdateJetpackDuration(duration);
        }
        else
        {
            builder.AddSpecialCoinPattern(platformPos, TYPE.Jetpack, duration, null);
        }
        StartFlying(false);
    }

    private void CollectItems()
    {
        if (HasRunningItem(ITEM_PREDEFINED_ID.II_VACUUM_CLEANER))
        {
            foreach (Collider c in Physics.OverlapSphere(transform.position, magnetRadius))
            {
                TomInGameItem coin = GetTomInGameObject(c) as TomInGameItem;
                if (coin != null && coin.IsActiveItem && (coin.m_type == TYPE.Coin || coin.m_type == TYPE.BigCoin))
                {
                    coin.SetMagnetized(transform, Vector3.zero);
                }
            }
        }

        foreach (Collider c in Physics.OverlapSphere(Center(platformPos.x, platformPos.y + 1f, platformPos.z), pickupRadius))
        {
            TomInGameItem item = GetTomInGameObject(c) as TomInGameItem;
            if (item != null && c.enabled)
            {
                Collect(item);
            }
        }
    }

    private void Collect(TomInGameItem item)
    {
        if (!item.IsActiveItem)
        {
            return;
        }

        foreach (Collider c in item.GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }

        switch (item.m_type)
        {
            case TYPE.Coin:
                gameManager.OnGettingCoin();
                break;
            case TYPE.BigCoin:
                gameManager.OnGettingBigCoin();
                break;
            case TYPE.Jetpack:
                StartJetpack(gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.II_BOOSTER));
                break;
            case TYPE.Shoes:
                gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.II_SHOES);
                break;
            case TYPE.Magnet:
                gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.II_VACUUM_CLEANER);
                break;
            case TYPE.DoubleScore:
                gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.II_2X_OBTAIN);
                break;
            case TYPE.RandomBox:
                gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.T_RANDOM_BOX);
                break;
            case TYPE.DailyItem:
                // the letter counts for the daily word, and the same pick-up for the weekly hunt
                gameManager.OnGettingLetter();
                if (gameManager.IsDailyItemAvailable())
                {
                    gameManager.OnGettingItem((int)ITEM_PREDEFINED_ID.WEEKLY_EVENT_ITEM);
                }
                break;
            case TYPE.GoldPocket:
                StartGoldPocket();
                break;
            case TYPE.Spring:
                // the spring stays where it is
                Jump(JUMPTYPE.POGO);
                return;
        }
        item.Disappear();
    }

    /// <summary>
    /// In the gold pocket every tap drops a coin from the pocket; when it ends the pocket bursts and pays its
    /// coins. Run time and item timers stand still meanwhile.
    /// </summary>
    private void StartGoldPocket()
    {
        IsGoldPocket = true;
        m_goldPocketEnd = Time.time + goldPocketTime;
        gameManager.SetGoldPocketState(true);
        gameManager.OnStartPocket();
        if (m_GoldPocketController != null)
        {
            m_GoldPocketController.SetState(GoldPocketController.State.Tap);
        }
    }

    private void EndGoldPocket()
    {
        IsGoldPocket = false;
        gameManager.SetGoldPocketState(false);
        if (m_GoldPocketController != null)
        {
            m_GoldPocketController.SetState(GoldPocketController.State.End);
        }
    }

    #endregion

    #region Moving and meeting

    /// <summary>
    /// The friend keeps distanceGap ahead of the player's runner, closing in or falling back at a limited pace.
    /// </summary>
    private void FollowPlayer(float dt)
    {
        TomRunnerController player = gameManager.m_runner;
        float playerSpeed = player.running ? player.moveSpeed : 0f;
        moveSpeed = playerSpeed;
        platformPos.z = Mathf.MoveTowards(platformPos.z + playerSpeed * dt, player.platformPos.z + distanceGap, friendCatchUpSpeed * dt);
    }

    /// <summary>
    /// Sweeps the body from the last place forward; what it hits head-on ends the run, unless it is a slope.
    /// </summary>
    private bool CheckAhead(Vector3 prev)
    {
        foreach (float h in BodyHeights())
        {
            RaycastHit hit = Sweep(Center(prev.x, h, prev.z), Center(prev.x, h, platformPos.z));
            if (hit.collider == null)
            {
                continue;
            }

            TomInGameObject obj = GetTomInGameObject(hit.collider);
            if (obj != null && obj.m_type == TYPE.Slope)
            {
                continue;
            }
            return Crash(obj, hit);
        }
        return false;
    }

    /// <summary>
    /// A lane change that runs into something beside the runner bounces it back to the lane it came from.
    /// </summary>
    private void CheckBeside(float prevX)
    {
        foreach (float h in BodyHeights())
        {
            RaycastHit hit = Sweep(Center(prevX, h, platformPos.z), Center(platformPos.x, h, platformPos.z));
            if (hit.collider == null)
            {
                continue;
            }

            platformPos.x = prevX;
            m_sideMoveData.Move(m_laneFrom, laneChangeTime, Util.Transistor.Mode.LINEAR);
            if (IsPlayer)
            {
                TomInGameObject obj = GetTomInGameObject(hit.collider);
                gameManager.NotifyTaskManager_OnBump(platformPos.x, obj != null ? obj.m_type : TYPE.None);
                gameManager.ShakeCamera(0.2f, new Vector3(0.1f, 0f, 0f));
            }
            return;
        }
    }

    /// <summary>
    /// A crate breaks; in flight, in the gold pocket, on the board or just after a continue the obstacle is blown away; else the
    /// runner dies. Returns true when the runner stopped.
    /// </summary>
    private bool Crash(TomInGameObject obj, RaycastHit hit)
    {
        if (!IsPlayer)
        {
            Die();
            return true;
        }

        TomInGameDestroyable crate = obj as TomInGameDestroyable;
        if (crate != null)
        {
            hit.collider.enabled = false;
            crate.StartDestroy();
            return false;
        }

        if (m_movingType == MOVING_TYPE.FLY || IsGoldPocket || Time.time < m_invincibleUntil)
        {
            Blowup(hit.point);
            return false;
        }

        if (m_riding)
        {
            gameManager.CancelRide();
            Blowup(hit.point);
            m_invincibleUntil = Time.time + graceTime;
            return false;
        }

        gameManager.NotifyTaskManager_OnBump(platformPos.x, obj != null ? obj.m_type : TYPE.None);
        Die();
        return true;
    }

    private void Blowup(Vector3 point)
    {
        DynamicPlatform.Instance.Blowup(point, blowupRadius, blowupForce);
    }

    /// <summary>
    /// Heights of the body's spheres: one at the feet, lifted by the step offset so that low steps do not stop
    /// it, and one at the head while not rolling.
    /// </summary>
    private float[] BodyHeights()
    {
        float feet = platformPos.y + sphereRadius + stepOffset;
        if (IsRolling)
        {
            return new float[] { feet };
        }
        return new float[] { feet, platformPos.y + bodyHeight - sphereRadius };
    }

    private void MoveVertically(float dt)
    {
        if (m_movingType == MOVING_TYPE.FLY)
        {
            platformPos.y = Mathf.MoveTowards(platformPos.y, TomInGameConfig.config.jetpackJumpHeight, flyRiseSpeed * dt);
            m_velocityY = 0f;
            isGrounded = false;
            m_footholdObject = null;
            return;
        }

        m_velocityY -= gravityAcceleration * dt;
        float y = platformPos.y + m_velocityY * dt;
        TomInGameObject foothold;
        float floor = FindFloor(Mathf.Max(0f, platformPos.y - y), out foothold);
        bool wasGrounded = isGrounded;
        isGrounded = y <= floor;
        if (isGrounded)
        {
            y = floor;
            m_velocityY = 0f;
            if (!wasGrounded)
            {
                Land();
            }
        }

        platformPos.y = y;
        m_footholdObject = isGrounded ? foothold : null;
    }

    /// <summary>
    /// Height of what the runner would stand on after falling by fall: the top of an object just under its
    /// feet, else the track (0).
    /// </summary>
    private float FindFloor(float fall, out TomInGameObject foothold)
    {
        float top = platformPos.y + stepOffset;
        RaycastHit hit = Sweep(Center(platformPos.x, top + sphereRadius, platformPos.z),
                               Center(platformPos.x, top + sphereRadius - stepOffset - fall - 0.05f, platformPos.z));
        foothold = GetTomInGameObject(hit.collider);
        return hit.collider != null ? Mathf.Max(0f, top - hit.distance) : 0f;
    }

    /// <summary>
    /// The first obstacle on the way from one point to another; the player collects the items on the way.
    /// </summary>
    private RaycastHit Sweep(Vector3 from, Vector3 to)
    {
        for (int i = 0; i < 4; ++i)
        {
            RaycastHit hit = CheckCollision(from, to, sphereRadius);
            if (hit.collider == null || IsObstacle(hit.collider))
            {
                return hit;
            }

            TomInGameItem item = GetTomInGameObject(hit.collider) as TomInGameItem;
            if (item == null || !IsPlayer)
            {
                break;
            }
            Collect(item);
        }
        return new RaycastHit();
    }

    /// <summary>
    /// Anything solid on the track: not the track itself (the "Ground" layer), not an item, not a runner and
    /// not what is being blown away.
    /// </summary>
    private static bool IsObstacle(Collider c)
    {
        TomInGameObject obj = GetTomInGameObject(c);
        return c.gameObject.layer != LayerMask.NameToLayer("Ground")
            && !(obj is TomInGameItem) && !(obj is TomRunnerController)
            && !(obj != null && obj.IsDestroying);
    }

    private void AfterPlayerMove(Vector3 prev)
    {
        gameManager.AddScore(platformPos.z - prev.z);
        DynamicPlatform.Instance.UpdatePlayerPosition(platformPos);

        if (!isGrounded && platformPos.y > stepOffset)
        {
            // what passes under the feet in the air has been jumped over
            float feet = sphereRadius + stepOffset;
            RaycastHit hit = CheckCollision(Center(prev.x, feet, prev.z), Center(platformPos.x, feet, platformPos.z), sphereRadius);
            TomInGameObject obj = GetTomInGameObject(hit.collider);
            if (hit.collider != null && IsObstacle(hit.collider) && obj != m_jumpedOver)
            {
                m_jumpedOver = obj;
                gameManager.NotifyTaskManager_OnJumpOver(obj != null ? obj.m_type : TYPE.None);
            }
        }

        if (IsGoldPocket && Time.time >= m_goldPocketEnd)
        {
            EndGoldPocket();
        }

        TomFriendController friend = gameManager.m_friend;
        if (m_taggedFriend != null && !m_taggedFriend.gameObject.activeInHierarchy)
        {
            m_taggedFriend = null;
        }
        if (friend != null && friend != m_taggedFriend && friend.gameObject.activeInHierarchy && friend.running && !friend.isDead
            && Mathf.Abs(friend.platformPos.z - platformPos.z) < 1f && Mathf.Abs(friend.platformPos.x - platformPos.x) < 0.5f)
        {
            // caught up with the friend: it drops its coins and runs away
            m_taggedFriend = friend;
            gameManager.OnTagged(friend.platformPos);
            friend.RunAway();
        }

        TomInGameCamera cam = TomInGameCamera.Instance;
        if (cam != null && cam.m_target == this)
        {
            cam.SetInGameCenter(m_trackCenter, transform.rotation);
            cam.UpdateCameraBase();
        }
    }

    private void PlaceAtPlatformPos()
    {
        Vector3 world, forward, up, right;
        DynamicPlatform.Instance.Convert(platformPos + Vector3.up * sphereRadius, out world, out forward, out up, out right, out m_trackCenter);
        transform.position = world;
        transform.rotation = Quaternion.LookRotation(forward, up);
        gravity = -up;
    }

    private Vector3 Center(float x, float y, float z)
    {
        Vector3 world, forward, up, right, center;
        DynamicPlatform.Instance.Convert(new Vector3(x, y, z), out world, out forward, out up, out right, out center);
        return world;
    }

    #endregion

    #region Queries

    public PlatformNode GetPlatform()
    {
        return DynamicPlatform.Instance.GetNode(platformPos);
    }

    public JUMPTYPE GetJumpType()
    {
        return m_jumpType;
    }

    public Vector3 GetGravity()
    {
        return gravity;
    }

    /// <summary>
    /// The run speeds up with the distance: base speed at the start, max speed from speedUpDistance on.
    /// </summary>
    public float GetSpeed(float z)
    {
        return Mathf.Lerp(baseSpeed, maxSpeed, z / speedUpDistance);
    }

    /// <summary>
    /// Time in the air of a normal jump.
    /// </summary>
    public float CalculateJumpDuration()
    {
        return 2f * (float)System.Math.Sqrt(2f * TomInGameConfig.config.jumpHeight / gravityAcceleration);
    }

    /// <summary>
    /// Height of what stands at z in the runner's lane (0 for the bare track); false where no track is.
    /// </summary>
    public bool GetNextPositionHeight(float z, out float height)
    {
        float top = bodyHeight * 10f;
        RaycastHit hit = CheckCollision(Center(platformPos.x, top, z), Center(platformPos.x, -1f, z), 0f);
        height = hit.collider != null && IsObstacle(hit.collider) ? Mathf.Max(0f, top - hit.distance) : 0f;
        return DynamicPlatform.Instance.GetNode(new Vector3(platformPos.x, 0f, z)) != null;
    }

    /// <summary>
    /// What a sphere of the given radius (a ray for 0) meets on its way from one point to another; the
    /// collider is null when it meets nothing.
    /// </summary>
    public RaycastHit CheckCollision(Vector3 from, Vector3 to, float radius)
    {
        RaycastHit hit;
        Vector3 dir = to - from;
        float distance = dir.magnitude;
        if (distance > 0f)
        {
            bool found = radius > 0f
                ? Physics.SphereCast(from, radius, dir / distance, out hit, distance)
                : Physics.Raycast(from, dir / distance, out hit, distance);
            if (found)
            {
                return hit;
            }
        }
        return new RaycastHit();
    }

    #endregion
}
