// Stands in for NGUI's EventDelegate: a call kept by a button, either a callback or a method of a target component.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A call that a UIButton makes on click: a callback, or a public method of a target component by name.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private Callback m_Callback;
    private MonoBehaviour m_Target;
    private string m_MethodName;
    private string m_Argument;

    public EventDelegate(Callback call)
    {
        m_Callback = call;
    }

    /// <summary>
    /// A method of target; argument, when not null, is the value set for its parameter (NGUI's inspector parameter).
    /// </summary>
    internal EventDelegate(MonoBehaviour target, string methodName, string argument = null)
    {
        m_Target = target;
        m_MethodName = methodName;
        m_Argument = argument;
    }

    /// <summary>
    /// Runs the call. A method with one parameter gets the set argument, else the clicked object (UIButton.current),
    /// its component of the parameter's type, or for a bool its UIToggle's value (NGUI's parameter bound to it).
    /// </summary>
    internal void Execute()
    {
        if (m_Callback != null)
        {
            m_Callback();
            return;
        }
        MethodInfo method = m_Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(m => m.Name == m_MethodName);
        ParameterInfo[] parameters = method.GetParameters();
        method.Invoke(m_Target, parameters.Length == 0 ? null : new object[] { m_Argument != null
            ? Convert.ChangeType(m_Argument, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture)
            : ClickedAs(parameters[0].ParameterType) });
    }

    private static object ClickedAs(Type type)
    {
        GameObject go = UIButton.current.gameObject;
        if (type == typeof(GameObject))
        {
            return go;
        }
        if (type == typeof(bool))
        {
            return go.GetComponent<UIToggle>().value;
        }
        return go.transform.GetComponents<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
    }
}
