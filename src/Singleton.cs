/*
 * Lazily creates one shared T for each closed generic type; the second null check inside the lock
 * stops concurrent first calls from creating two instances.
 */
using System;

public class Singleton<T> where T : new()
{
    static object syncRoot = new object();
    static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                    {
                        // Uses the public parameterless constructor that the new() constraint
                        // guarantees.
                        _instance = Activator.CreateInstance<T>();
                    }
                }
            }
            return _instance;
        }
    }

    public virtual void Update()
    {
    }

    public virtual void LateUpdate()
    {
    }
}
