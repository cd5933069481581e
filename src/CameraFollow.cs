/*
 * Moves this object's local x onto the player's local x, snapping before the game starts and
 * easing with SmoothDamp once it has, with height held at cameraOffsetY during play. Start must
 * run first, because it finds the GameController and Player by tag and seeds the goal position.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform target;
    private Vector3 velocity = Vector3.zero;
    private Vector3 localMoveToPosition;

    public float cameraMoveSpeed = 15f;
    private readonly float cameraOffsetY = 2.3f;

    private GameController gC;

    void Start()
    {
        gC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        localMoveToPosition = transform.localPosition;
    }

    void Update()
    {
        FollowTarget();
    }

    public void FollowTarget()
    {
        if (gC.gameStarted)
        {
            localMoveToPosition.x = target.localPosition.x;
            localMoveToPosition.y = cameraOffsetY;
            // The smoothing time scales with frame time, so 15 × 0.016 s gives about 0.24 s.
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, localMoveToPosition, ref velocity, cameraMoveSpeed * Time.deltaTime);
        }
        else
        {
            localMoveToPosition.x = target.localPosition.x;
            transform.localPosition = localMoveToPosition;
        }   
    }


}
