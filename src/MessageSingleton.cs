/*
 * Creates a single T lazily on first access to Instance and returns that same object on every
 * later access. The lock makes concurrent first calls build only one instance.
 */
using System;
using System.Reflection;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MessageSingleton<T> where T : class
{
    private static T instance = default(T);
    /// <summary>
    /// 单例对象
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (locker)
            {
                if (instance == null)
                {
                    // Only non-public constructors are searched, so a type whose parameterless
                    // constructor is public reaches the exception below.
                    ConstructorInfo info = Array.Find(typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic), c => c.GetParameters().Length == 0);
                    if (null == info)
                    {
                        throw new Exception("No NonPublic constructor without 0 parameter");
                    }
                    instance = info.Invoke(null) as T;
                }
                return instance;
            }
        }
    }

    private static readonly object locker = new object();

    /// <summary>
    /// 构造函数
    /// </summary>
    protected MessageSingleton() { }
}
