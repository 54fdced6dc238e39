/*
 * Registry of live particle-control GameObjects, keyed by name in a dictionary and also kept in a
 * list in registration order. GetControl scans that list by component type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Particle
{
    public class ParticleControlManager : Singleton<ParticleControlManager>
    {
        public Dictionary<string, GameObject> m_controls = new Dictionary<string, GameObject>();
        public List<GameObject> m_controlObjs = new List<GameObject>();
        public void RegisterUIControl(string controlName, GameObject controlObj)
        {
            // Dictionary.Add throws on a duplicate name before the list is touched, so the two
            // collections stay in step.
            m_controls.Add(controlName, controlObj);
            m_controlObjs.Add(controlObj);
        }

        public void UnRegisterUIControl(string controlName)
        {
            GameObject controlObj;
            if (m_controls.TryGetValue(controlName, out controlObj))
            {
                m_controls.Remove(controlName);
                m_controlObjs.Remove(controlObj);
            }
            else
            {
                // Unregistering a name that was never registered, or was already removed, logs an
                // error and changes nothing.
                Debug.LogError("UnRegisterControl Fail! " + controlName);
            }
        }

        public T GetControl<T>() where T : ParticleControlBase
        {
            // Returns the first registered object, in registration order, that carries a T
            // component, or null when none does.
            for (int i = 0; i < m_controlObjs.Count; i++)
            {
                T controlBase = m_controlObjs[i].GetComponent<T>();
                if (controlBase != null)
                {
                    return controlBase;
                }
            }
            return default(T);
        }
    }
}
