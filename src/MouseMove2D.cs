using UnityEngine;

/// <summary>
/// Rolls the ball toward the drag while the mouse button or finger is held.
/// </summary>
public class MouseMove2D : MonoBehaviour
{
    // The on-screen drag control, shown where the drag starts.
    public GameObject leftController;
    public float force = 10f;

    Vector3 startPosition;
    bool dragging;

    void Update()
    {
        bool held = Input.GetMouseButton(0);
        if (held && !dragging)
        {
            startPosition = Input.mousePosition;
            leftController.transform.position = startPosition;
            leftController.SetActive(true);
        }
        else if (!held && dragging)
        {
            leftController.SetActive(false);
        }
        dragging = held;

        if (held)
        {
            Vector3 drag = Input.mousePosition - startPosition;
            GetComponent<Rigidbody>().AddForce(new Vector3(drag.x, 0, drag.y).normalized * force);
        }
    }

    public void OnHitEndColl()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        enabled = false;
    }
}
