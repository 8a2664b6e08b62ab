/*
 * Provides two lazy singleton bases. MonoSingleton makes a new GameObject carrying T the first
 * time Instance is read. Awake records the first component as the instance and calls Init, and
 * destroys any later copy. OnDestroy or OnApplicationQuit calls UnInit and clears the instance.
 * Singleton is a plain class created under a lock with Activator, then given one Init call.
 */
using System;
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected abstract void Init();

    protected abstract void UnInit();

    public static T Instance
    {
        get
        {
            if (MonoSingleton<T>._instance == null)
            {
                lock (MonoSingleton<T>._sysLock)
                {
                    MonoSingleton<T>._instance = new GameObject(MonoSingleton<T>._name, new Type[]
                    {
                        typeof(T)
                    }).GetComponent<T>();
                    // 新建物体时 Awake 已设好实例并执行 Init
                    MonoSingleton<T>._instance.name = string.Format("[{0}]", typeof(T));
                }
            }
            return MonoSingleton<T>._instance;
        }
    }

    /// <summary>
    /// A later copy destroys only this component, not its GameObject, and leaves the instance set.
    /// </summary>
    private void Awake()
    {
        if (MonoSingleton<T>._instance == null)
        {
            lock (MonoSingleton<T>._sysLock)
            {
                MonoSingleton<T>._instance = (this as T);
                // Init runs inside Awake, so by the time the first Instance call returns, Init has
                // finished.
                MonoSingleton<T>._instance.Init();
            }
        }
        else
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (MonoSingleton<T>._instance == this)
        {
            this.UnInit();
            MonoSingleton<T>._instance = default(T);
        }
    }

    private void OnApplicationQuit()
    {
        // This clears the instance before OnDestroy runs at quit, so the check in OnDestroy fails
        // and UnInit is not called twice.
        this.UnInit();
        MonoSingleton<T>._instance = default(T);
    }

    private static string _name;

    private static T _instance = default(T);

    private static object _sysLock = new object();
}

public abstract class Singleton<T> where T : Singleton<T>, new()
{
    protected abstract void Init();

    protected abstract void UnInit();

    public static T Instance
    {
        get
        {
            lock (Singleton<T>._sysLock)
            {
                if (Singleton<T>._instance == null)
                {
                    // This needs a public parameterless constructor on T, as the new() constraint
                    // requires.
                    Singleton<T>._instance = Activator.CreateInstance<T>();
                    Singleton<T>._instance.Init();
                }
                return Singleton<T>._instance;
            }
        }
    }

    /// <summary>
    /// Dispose runs UnInit but leaves the instance stored, so a later Instance call returns the
    /// same object without calling Init again.
    /// </summary>
    public virtual void Dispose()
    {
        this.UnInit();
    }

    protected Singleton()
    {
    }

    private static T _instance = default(T);

    private static object _sysLock = new object();
}
