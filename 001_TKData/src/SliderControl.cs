/*
 * Assigns value i to slider i; extra sliders keep their values, and more values than sliders
 * throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderControl : MonoBehaviour
{
    public List<UISlider> m_Sliders;

    public void SetValue(params float[] pValues)
    {
        for (int i = 0; i < pValues.Length; i++)
        {
            m_Sliders[i].value = pValues[i];
        }
    }
}
