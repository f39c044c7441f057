using UnityEngine;

/// <summary>
/// Moves its object towards a target position while enabled; SyncInitialization enables it when
/// the match starts.
/// </summary>
public class MoveObject : MonoBehaviour
{
    public Vector3 targetPosition;
    public float speed = 1f;

    private void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, speed * Time.deltaTime);
    }
}
