// Stands in for NGUI's EventDelegate: a call kept by a button, either a callback or a method of a target component.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A call that a UIButton makes on click, a UIEventTrigger on press or release, or a tween when it ends: a callback, or a public method of a target component by name.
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

    private EventDelegate(MonoBehaviour target, string methodName, string argument)
    {
        m_Target = target;
        m_MethodName = methodName;
        m_Argument = argument;
    }

    /// <summary>
    /// From the prefab loader: `Method` calls the public Method of the nearest component at or above from that has
    /// one; `Method(a,b)` sets its parameters in order (NGUI's inspector parameters), null if no component has it.
    /// </summary>
    internal static EventDelegate FromSetting(Component from, string value)
    {
        int open = value.IndexOf('(');
        string argument = open < 0 ? null : value.Substring(open + 1, value.Length - open - 2);
        value = open < 0 ? value : value.Substring(0, open);
        for (Transform t = from.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour target in t.GetComponents<MonoBehaviour>())
            {
                if (target.GetType().GetMethod(value, BindingFlags.Public | BindingFlags.Instance) != null)
                {
                    return new EventDelegate(target, value, argument);
                }
            }
        }
        Debug.LogError(from.name + ": no component above has a public " + value);
        return null;
    }

    /// <summary>
    /// Runs the call. Each parameter gets its set argument: a value, an enum member's name, or `Component.field`
    /// read then from that component of the clicked object (UIButton.current); a parameter with none set gets the
    /// clicked object, its component of the parameter's type, or for a bool its UIToggle's value (NGUI's parameter
    /// bound to it).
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
        string[] arguments = m_Argument == null ? new string[0] : m_Argument.Split(',');
        method.Invoke(m_Target, parameters.Select((p, i) => i < arguments.Length ? ArgumentAs(arguments[i], p.ParameterType) : ClickedAs(p.ParameterType)).ToArray());
    }

    private static object ArgumentAs(string argument, Type type)
    {
        string[] field = argument.Split('.');
        if (type.IsEnum)
        {
            return Enum.Parse(type, argument);
        }
        if (field.Length == 2 && !char.IsDigit(argument[0]))
        {
            Component c = UIButton.current.GetComponents<Component>().First(x => x.GetType().Name == field[0]);
            return c.GetType().GetField(field[1]).GetValue(c);
        }
        return Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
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
