/*
 * Makes the camera follow the player in LateUpdate, after objects have moved, clamping the target
 * to a min/max box that SetMoveRange can change. The player is found by tag at Start if not
 * assigned.
 */
using UnityEngine;

public class MoveOfCamera : MonoBehaviour
{
    public GameObject Player;
    public float speed;
    public bool CanMove;
    public Vector2 minPosition = Vector2.zero;
    public Vector2 maxPosition = Vector2.zero;

    void Start()
    {
        GetPlayer();
    }

    void LateUpdate()
    {
        moveToPlayer();
    }
    private void moveToPlayer()
    {
        if (CanMove && Player != null)
        {
            Vector3 playerPosition = Player.transform.position;
            playerPosition.x = Mathf.Clamp(playerPosition.x, minPosition.x, maxPosition.x);
            playerPosition.y = Mathf.Clamp(playerPosition.y, minPosition.y, maxPosition.y);
            // The camera keeps its own depth, in front of the scene.
            playerPosition.z = transform.position.z;
            // speed is the fraction of the gap closed per frame: 0.1 moves ten percent of the way,
            // 1 snaps.
            transform.position= Vector3.Lerp(transform.position, playerPosition, speed);
        }
    }

    public void GetPlayer()
    {
        if (Player == null)
        {
            Player = GameObject.FindWithTag("Player");
        }
    }

    public void SetMoveRange(Vector2 min, Vector2 max)
    {
        minPosition = min;
        maxPosition = max;
    }
}
