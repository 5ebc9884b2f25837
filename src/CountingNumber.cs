/*
 * Displays an integer on a UILabel via Global.BigNumber; AddValue animates a change by counting
 * from the old to the new total over f_timeInterval seconds in 0.03 s ticks, while SetValue shows
 * the new value at once.
 */
using System;
using UnityEngine;
using System.Collections;


public class CountingNumber : MonoBehaviour {

    float f_timer;
    public float f_timeInterval = 0.5f;

    UILabel o_label;

    int i_value;
    int i_prevValue;
    
	// Use this for initialization
	void OnEnable () {
        if (o_label == null)
        {
            o_label = GetComponent<UILabel>();
        }

        // Shows the stored value, set while inactive or left mid-count by OnDisable.
        o_label.text = Global.BigNumber(i_value);
	}

    public void ResetValue()
    {
        SetValue(0);
    }

    public void SetValue(float af_value)
    {
        SetValue(Mathf.RoundToInt(af_value));
    }
    
    public void SetValue(int ai_value)
    {
        i_value = ai_value;

		// While inactive only the value is stored; OnEnable shows it.
		if (!gameObject.activeInHierarchy)
			return;

        if (o_label != null)
        {
            o_label.text = Global.BigNumber(i_value);
        }
        else
        {
            // Waits in 0.1 s steps until OnEnable has found the label.
            StartCoroutine("SetDelay");
        }
    }

    IEnumerator SetDelay()
    {
        while (o_label == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        o_label.text = Global.BigNumber(i_value);
    }

    public void AddValue(float af_value)
    {
        AddValue(Mathf.RoundToInt(af_value));
    }

    public void AddValue(int ai_value)
    {
        // A new addition during a count starts from the previous target, not from the number on
        // screen.
        i_prevValue = i_value;
        i_value += ai_value;
        
        f_timer = 0f;

        CancelInvoke("Counter");
        InvokeRepeating("Counter", 0.03f, 0.03f);
    }

    void Counter()
    {
        f_timer += 0.03f;

       // Example: from 100 to 200 with a 0.5 s interval, the first tick has f_timer 0.03 and shows
       // 100 + 6 = 106.
       int i_dif = Convert.ToInt32(f_timer * (1f / f_timeInterval) * Convert.ToSingle(i_value - i_prevValue));
        
        o_label.text = Global.BigNumber(i_prevValue + i_dif);
        
        if (f_timer >= f_timeInterval)
        {
            // The last tick writes the exact total, hiding any rounding in the steps.
            o_label.text = Global.BigNumber(i_value);
            CancelInvoke("Counter");
        }
    }

	void OnDisable()
	{
		CancelInvoke("Counter");
	}
}
