/*
 * Moves the player to tapped points. MoveToPoint casts a ray toward the touch at low body height
 * to stop short of obstacles, then tweens the transform straight there with Go. When the tween
 * ends still far from the target, the NavMeshAgent takes over once to pathfind the rest. Update
 * watches the agent, ends movement, and turns the player toward the target. A tap indicator shows
 * at the touch point for tapTargetIndicatorLifetime seconds, and Initialize must run before the
 * other methods.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : IPausable
{
    [SerializeField]
	private GameObject tapTargetIndicatorPrefab;
    [SerializeField]
    private float tapTargetIndicatorLifetime = 1.0f;

	private NavMeshAgent navmeshAgent;

	private GameObject tapTargetIndicator;
	private Vector3 touchDestination;
    private Vector3 playerDestination;
	private CapsuleCollider col;
	private Vector3 initialPos;

	private Quaternion initialRot;

	private Vector3 currentPos;

	private GoTween movementTween;
	private GoTween targetMovementTween;

	private GameObject targetGameObject;
	private Vector3 touchPoint;

	private bool isOnGUI, dragStartedOnGui;
	private bool isDraggingTarget;
    private bool onRotation_fireAndForget = false;
    private bool onRotation = false;

    private Vector3 rayStart, target;
    private float startTime;
    private bool drawIndicator;

    public float playerMovementSpeed = 60.0f;

    private bool canTouch = true;

    private Player player;

    private bool isMoving = false;

    private bool canStartPathfinding = true;
    private bool pathfindOnce = true;
    /// <summary>
    /// Raycasts skip layers 2, 20 and 23; any other layer can block the path.
    /// </summary>
    int layerMask = ~((1 << 2) | (1 << 20) | (1 << 23));

    /// <summary>
    /// Length of the last planned move, set by getObstacleAwareDestination; the tween lasts
    /// distance / playerMovementSpeed, so 3 units at 60 take 0.05 s.
    /// </summary>
    private float distance = 1.0f;

    private struct Ray_Player2Target
    {
        public Ray ray;
        public RaycastHit hit;
    }

    bool stopNavMeshOnce = true;
    /// <summary>
    /// How far short of a target or obstacle the player stops, and the gap below which a move
    /// counts as already arrived.
    /// </summary>
    private float stoppingDistance = 1.1f;
    
    private float yNavmeshAlignment = 0.075f;

    private Ray_Player2Target ray_Player2Target = new Ray_Player2Target();

    private Quaternion targetRotation;

    public void Initialize()
    {
        player = GetComponent<Player>();
        navmeshAgent = transform.GetComponent<NavMeshAgent>();
        navmeshAgent.updateRotation = true;
        playerDestination = touchDestination = transform.position;
        initialPos = rayStart = transform.position;
        // Lowers the stored start height by yNavmeshAlignment, 0.075, relative to the transform.
        initialPos.y -= yNavmeshAlignment;
        initialRot = transform.rotation;
        col = transform.GetComponent<CapsuleCollider>();
        tapTargetIndicator = (GameObject)Instantiate(tapTargetIndicatorPrefab, transform.position, Quaternion.identity);
        tapTargetIndicator.SetActive(false);
    }

    void onMovementCompleteHandler(AbstractGoTween gt)
    {
        // Hands over to the navmesh only on a tap's first completion and only while farther than
        // stoppingDistance + agent radius + collider diameter; with both radii 0.5 that is 1.1 +
        // 0.5 + 1.0 = 2.6.
        if (pathfindOnce && canStartPathfinding && Vector3.Distance(transform.position, target) > stoppingDistance + navmeshAgent.radius + col.radius * 2.0f)
        {
            canStartPathfinding = false;
            navmeshAgent.Stop();
            navmeshAgent.SetDestination(target);
        }
        else
        {
            // Completion waits until onRotation has cleared; for interactables
            // onRotation_fireAndForget then keeps Update turning toward the target.
            if (targetGameObject && !onRotation)
            {
                if (targetGameObject.GetComponent<BubbleInteractable>() || targetGameObject.GetComponent<BaseInteractible>())
                {
                    
                    onRotation_fireAndForget = true;
                }
                else
                {
                    onRotation_fireAndForget = false;
                }

                player.CompleteMovement();
                isMoving = false;
            }
        }
    }

    IEnumerator doublecheckMovement(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Fallback half a second after a move starts: a player still in Walk but slower than 1
        // counts as arrived.
        if (player.PlayerVelocity < 1.0f && player.Animator.CurrentAnimation == PlayerAnimator.PlayerAnimation.Walk)
        {
            player.CompleteMovement();
            isMoving = false;
        }
    }

    public bool MoveToPoint(GameObject target, Vector3 touchPt, bool isGUI)
	{
        // Taps on GUI or without a target object do nothing and return false.
        if (target != null && !isGUI)
        {
            onRotation_fireAndForget = false;
            targetGameObject = target;
            touchPoint = touchPt;
            isOnGUI = isGUI;

            playerDestination = touchDestination = touchPt;

            showTapTargetIndicator();

            // Sets playerDestination, target, distance and onRotation, which the check and the
            // tween below rely on.
            getObstacleAwareDestination();


            

            // Moves only if the adjusted destination differs from the current position and the
            // touch lies beyond stoppingDistance plus the agent radius; closer taps complete at
            // once.
            if (playerDestination != transform.position && Vector3.Distance(touchPt, transform.position) > stoppingDistance + navmeshAgent.radius)
            {

                // Stops any running agent path and re-arms the one-time navmesh handoff for this
                // tap.
                navmeshAgent.Stop();
                pathfindOnce = true;
                canStartPathfinding = true;
                movePlayer(playerDestination);
                StartCoroutine(doublecheckMovement(0.5f));
                isMoving = true;
                return true;
            }
            else
            {
                player.CompleteMovement();
                isMoving = false;
            }
        }

        return false;
	}

	public void StopTweenMovement()
	{
		if (movementTween != null)
			movementTween.destroy();
	}

	public void StartDragging(GameObject target, Vector3 touchPt, bool isGUI)
	{
		dragStartedOnGui = isGUI;
	}

	public bool DragTarget(GameObject target, Vector3 touchPt, bool isGUI)
	{
		// Drags that start on GUI or pass over it never move the player; a valid drag makes the
		// indicator glide instead of jump.
		if (!isGUI && !dragStartedOnGui)
		{
			isDraggingTarget = true;			
			return MoveToPoint(target, touchPt, isGUI);
		}
        return false;
	}

	public void EndDragging(GameObject target, Vector3 touchPt, bool isGUI)
	{
		if (!isGUI && !dragStartedOnGui)
		{
			isDraggingTarget = true;
            MoveToPoint(target, touchPt, isGUI);
		}
	}

	void Update ()
	{
        if (player == null)
            return;
		player.UpdatePosition(transform.position);

		if (!canStartPathfinding)
		{
            // Holds for every path status except PathInvalid.
            if (navmeshAgent.pathStatus == NavMeshPathStatus.PathComplete || navmeshAgent.pathStatus != NavMeshPathStatus.PathInvalid)
			{
                // A remaining distance of exactly 0 ends the agent leg: pathfindOnce turns false
                // so this tap cannot hand off again, and movement completes.
                if (navmeshAgent.remainingDistance == 0.0f)
                {
                    canStartPathfinding = true;
                    pathfindOnce = false;
                    onRotation = false;
                    onMovementCompleteHandler(null);
                }
            }          
		}

        // When the agent aims within stoppingDistance of the target and is nearly there, it is
        // told to stop where it stands, once per approach; leaving this zone re-arms
        // stopNavMeshOnce.
        if (Vector3.Distance(navmeshAgent.destination, target) < stoppingDistance
            && navmeshAgent.remainingDistance < stoppingDistance && navmeshAgent.remainingDistance > 0)
        {
            if (stopNavMeshOnce)
            {

                // Clearing canStartPathfinding lets the check above complete movement once
                // remainingDistance reaches 0.
                navmeshAgent.destination = transform.position;
                canStartPathfinding = false;
                stopNavMeshOnce = false;

            }
        }
        else
        {
            if(!stopNavMeshOnce)
                stopNavMeshOnce = true;
        }

        if (drawIndicator)
        {
            drawTapIndicator(touchDestination);

            // Hides the indicator once tapTargetIndicatorLifetime seconds, 1 by default, have
            // passed since the tap.
            if (Time.time - startTime > tapTargetIndicatorLifetime)
            {
                dismissTapTargetIndicator();
            }
        }


        Debug.DrawLine(transform.position, playerDestination, Color.green);
        Debug.DrawLine(playerDestination, new Vector3(playerDestination.x, transform.position.y - col.height, playerDestination.z), Color.green);

        if (onRotation && canStartPathfinding)
        {
            // Turns at playerMovementSpeed × 90 degrees per second, 5400 at the default 60.
            smoothLookAtCst(new Vector3(target.x, transform.position.y, target.z), playerMovementSpeed * 90.0f);
        }
        else if (onRotation_fireAndForget)
        {
            smoothLookAtCst(new Vector3(target.x, transform.position.y, target.z), playerMovementSpeed * 90.0f);
        }
        // Set by teleportPlayer so the new rotation eases in over later frames.
        if (forceRotate)
            smoothRotationCst(targetRotation, playerMovementSpeed);
    }

    void smoothLookAt(Vector3 target, float smooth)
    {
        var dPoint = target - transform.position;
        transform.forward = Vector3.Slerp(transform.forward, dPoint, Time.deltaTime * smooth);
    }

    /// <summary>
    /// Places the player with the agent disabled, and cancels the tween and every turning flag
    /// before turning the agent back on.
    /// </summary>
    public void teleportPlayer(Vector3 newPos, Quaternion newRotation) {

        navmeshAgent.Stop(true);
        navmeshAgent.updatePosition = false;
        navmeshAgent.updateRotation = false;
        navmeshAgent.enabled = false;
        if (movementTween != null)
            movementTween.destroy();
        onRotation = false;
        onRotation_fireAndForget = false;
        forceRotate = false;
        playerDestination = newPos;
        transform.position = newPos;

        lerpMatchRotation(newRotation);

        navmeshAgent.enabled = true;
        navmeshAgent.updatePosition = true;
        navmeshAgent.updateRotation = true;
    }

    private bool forceRotate = false;
    private void lerpMatchRotation(Quaternion target) {
        onRotation_fireAndForget = false;
        forceRotate = true;
        targetRotation = target;
    }

    private float angleThreshold = 5.0f;

    private void smoothRotationCst(Quaternion target, float speed)
    {

        // Lerps until within angleThreshold, 5 degrees, then stops forcing the rotation.
        if (Quaternion.Angle(transform.rotation, target) > angleThreshold)
        {
            // Lerp t is deltaTime × speed, about 0.016 × 60 ≈ 0.96 per frame, so the turn closes
            // within a few frames.
            transform.rotation = Quaternion.Lerp(transform.rotation, target, Time.deltaTime * speed);
        }
        else
        {
            forceRotate = false;
        }
    }
	void smoothLookAtCst(Vector3 target, float speed)
    {
        Vector3 destination = target - transform.position;

        // A zero direction is skipped, since LookRotation needs a nonzero vector.
        if (destination != Vector3.zero)
        {
            Quaternion trueRotation = Quaternion.LookRotation(destination);
            if (Quaternion.Angle(transform.rotation, trueRotation) > angleThreshold)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, trueRotation, Time.deltaTime * speed);
            }
            else
            {
                // Within 5 degrees, clears whichever flag drives this call, onRotation first.
                if (onRotation)
                    onRotation = false;
                else
                    onRotation_fireAndForget = false;
            }
        }
    }
		

	void movePlayer(Vector3 destination)
	{
        // Closer than stoppingDistance there is nothing to tween, so completion runs at once.
        if (Vector3.Distance(transform.position, destination) > stoppingDistance)
        {
            if (movementTween != null)
                movementTween.destroy();

            // Keeps the current height so the tween moves only horizontally.
            destination.y = transform.position.y;
            movementTween = Go.to(transform, 1.0f / (playerMovementSpeed / distance),
                                    new GoTweenConfig().position(destination));

            movementTween.setOnCompleteHandler(onMovementCompleteHandler);
			movementTween.autoRemoveOnComplete = false;
        }
        else
        {
            onMovementCompleteHandler(null);
        }
    }

    void getObstacleAwareDestination()
    {
        // The ray starts three quarters of the collider height below the transform and 0.25 back
        // from the target direction, with the target flattened to that height.
        rayStart = new Vector3(transform.position.x, transform.position.y - col.height * (.75f), transform.position.z);
        target = new Vector3(touchDestination.x, rayStart.y, touchDestination.z);
        rayStart = rayStart + -0.25f * Vector3.Normalize(target - rayStart);
        ray_Player2Target.ray = new Ray(rayStart, Vector3.Normalize(target - rayStart));

        // A hit stops the player stoppingDistance before the obstacle, or a quarter of it when the
        // hit is that close; a hit 5 units away ends 1.1 back toward the ray start.
        if (Physics.Raycast(ray_Player2Target.ray, out ray_Player2Target.hit, Vector3.Distance(rayStart, target), layerMask))
        {
            playerDestination = ray_Player2Target.hit.point;

            if (Vector3.Distance(playerDestination, transform.position) > stoppingDistance)
            {
                playerDestination = playerDestination + stoppingDistance * Vector3.Normalize(rayStart - playerDestination);
            }
            else
                playerDestination = playerDestination + stoppingDistance / 4.0f * Vector3.Normalize(rayStart - playerDestination);
        }
        else
        {
            // With a clear path the flattened touch point is used, pulled back the same way.
            playerDestination = target;
            if (Vector3.Distance(playerDestination, transform.position) > stoppingDistance)
            {
                playerDestination = playerDestination + stoppingDistance * Vector3.Normalize(rayStart - playerDestination);
            }
            else
                playerDestination = playerDestination + stoppingDistance / 4.0f * Vector3.Normalize(rayStart - playerDestination);
        }
        distance = Vector3.Distance(rayStart, playerDestination);
        onRotation = true;
    }

	void drawTapIndicator(Vector3 indicatorLocation)
	{
		tapTargetIndicator.SetActive(true);
		if (isDraggingTarget)
		{
			isDraggingTarget = false;
			if (targetMovementTween != null)
				targetMovementTween.destroy();

			// The glide takes playerMovementSpeed / 25 seconds, 2.4 at the default 60.
			targetMovementTween = Go.to(tapTargetIndicator.transform, playerMovementSpeed / 25.0f, new GoTweenConfig().position(indicatorLocation));
			targetMovementTween.autoRemoveOnComplete = false;
		}
		else
			tapTargetIndicator.transform.position = indicatorLocation;
	}

   

	void showTapTargetIndicator()
	{
		startTime = Time.time;
		drawIndicator = true;
	}

	void dismissTapTargetIndicator()
	{
		tapTargetIndicator.SetActive(false);
		drawIndicator = false;
	}
}
