/*
 * Base of the game's managers: one instance per type, reached through the static singleton. The
 * instance is the one found in the scene, or else made on a new GameObject kept across scene loads.
 * AutoCreateInheritanceSubclass makes every such manager at start (SingletonAuto calls it).
 */
using System;
using System.Reflection;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T singleton
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Touches the singleton of every class X of this assembly that derives from Singleton&lt;X&gt;.
    /// </summary>
    public void AutoCreateInheritanceSubclass()
    {
        foreach (Type type in typeof(Singleton<T>).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;

            if (type.IsAbstract || baseType == null || !baseType.IsGenericType)
            {
                continue;
            }

            if (baseType.GetGenericTypeDefinition() == typeof(Singleton<>) && baseType.GetGenericArguments()[0] == type)
            {
                baseType.GetProperty("singleton", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            }
        }
    }
}
