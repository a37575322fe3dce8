// Stand-in for NGUI's EventDelegate: a call kept in a component's list (a button's onClick, a tween's onFinished),
// either a target MonoBehaviour with a method name (public fields, so a prefab or a scene sets them) whose
// parameters come from Parameter entries, called by reflection, or a C# callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        /// <summary>The argument for a parameter of the given type: the member named by field on obj, or obj itself.</summary>
        internal object Value(Type type)
        {
            object v = obj;
            if (obj != null && !string.IsNullOrEmpty(field))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = obj.GetType().GetField(field, flags);
                PropertyInfo p = f == null ? obj.GetType().GetProperty(field, flags) : null;
                if (f != null) v = f.GetValue(obj);
                else if (p != null) v = p.GetValue(obj);
            }
            if (v is Component c && type == typeof(GameObject)) v = c.gameObject;
            else if (v is GameObject g && typeof(Component).IsAssignableFrom(type)) v = g.GetComponent(type);
            if (v == null && type.IsValueType) v = Activator.CreateInstance(type);
            return v;
        }
    }

    const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;
    Callback callback;

    public EventDelegate() { }
    public EventDelegate(Callback callback) { this.callback = callback; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo m = Method();
        parameters = m == null ? new Parameter[0] : m.GetParameters().Select(p => new Parameter()).ToArray();
    }

    MethodInfo Method()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return null;
        MethodInfo[] found = target.GetType().GetMethods(MethodFlags).Where(m => m.Name == methodName).ToArray();
        int count = parameters == null ? 0 : parameters.Length;
        return found.FirstOrDefault(m => m.GetParameters().Length == count) ?? found.FirstOrDefault();
    }

    /// <summary>Runs the call; false when there is nothing to call.</summary>
    public bool Execute()
    {
        if (callback != null)
        {
            callback();
            return true;
        }
        MethodInfo m = Method();
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        var args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Parameter p = parameters != null && i < parameters.Length ? parameters[i] : null;
            args[i] = p != null ? p.Value(ps[i].ParameterType) : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
        }
        object result;
        try { result = m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
        if (result is IEnumerator routine) target.StartCoroutine(routine);
        return true;
    }

    /// <summary>Runs every call in the list (a copy, so a call may change the list).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }
}
