/*
 * Fades a UILabel's alpha along alphaCurve over f_duration seconds from each enable, then
 * deactivates the object; by default the curve rises linearly from 0 to 1.
 */
using UnityEngine;

public class FlashAlphaGUI : MonoBehaviour
{
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public float f_duration = 3f;

    float f_currTime;
    UILabel o_label;

    void OnEnable()
    {
        if (o_label == null)
        {
            o_label = GetComponent<UILabel>();
        }

        f_currTime = 0f;
    }

    void Update()
    {
        f_currTime += Time.deltaTime;

        if (f_currTime >= f_duration)
        {
            gameObject.SetActive(false);
            return;
        }

        o_label.alpha = alphaCurve.Evaluate(f_currTime / f_duration);
    }
}
