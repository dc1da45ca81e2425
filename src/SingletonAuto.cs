/*
 * Unity calls AutoCreate before the first scene loads because of the RuntimeInitializeOnLoadMethod
 * attribute, and AutoCreate hands off to AutoCreateInheritanceSubclass on the inherited singleton
 * member.
 */
using UnityEngine;

public class SingletonAuto : Singleton<SingletonAuto>
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void AutoCreate()
    {
        singleton.AutoCreateInheritanceSubclass();
    }
}
