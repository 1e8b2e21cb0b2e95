/*
 * Moves the camera toward its starting offset from the target each late frame, covering a clamped
 * share of the remaining gap.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target;
    public bool follow = true;
    public float smoothness = 5f;

    Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        // With smoothness 5 at 60 frames a second, about 0.08 of the gap is closed per frame; the
        // clamp to 1 keeps a long frame from overshooting.
        if (follow)
            transform.position += (target.position + offset - transform.position) * Mathf.Clamp(smoothness * Time.deltaTime, 0, 1);
    }

    /// <summary>
    /// Jumps at once to look at the given position.
    /// </summary>
    public void Revive(Vector3 position)
    {
        transform.position = position + offset;
    }
}
