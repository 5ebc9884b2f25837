/*
 * Scrolls the object right at f_speed and, once its local x passes f_endPos, jumps it back to
 * f_startPos with the y and z it had at first enable.
 */
using UnityEngine;

public class CloudMover : MonoBehaviour
{
    public float f_speed;
    public float f_startPos;
    public float f_endPos;

    Transform tr_this;
    Vector3 v_startPos;
    bool b_wasInit;

    void OnEnable()
    {
        if (!b_wasInit)
        {
            b_wasInit = true;

            tr_this = transform;

            // Captured only once, so later enables keep the original return point.
            v_startPos = tr_this.localPosition;
            v_startPos.x = f_startPos;
        }
    }

    void Update()
    {
        if (!b_wasInit)
            return;

        tr_this.Translate(Vector3.right * Time.deltaTime * f_speed);

        if (tr_this.localPosition.x > f_endPos)
        {
            tr_this.localPosition = v_startPos;
        }
    }
}
