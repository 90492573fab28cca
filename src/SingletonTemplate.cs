/// <summary>
/// 单例模板
/// </summary>
/// <typeparam name="T">单例类</typeparam>
public class SingletonTemplate<T> where T : class, new()
{
    /// <summary>
    /// 单例
    /// </summary>
    protected static T mSingleton = null;
    /// <summary>
    /// 获得单例
    /// </summary>
    public static T Singleton
    {
        get
        {
            // Created on first access with no locking, so first use from several threads can build
            // more than one.
            if (mSingleton == null)
            {
                mSingleton = new T();
            }

            return mSingleton;
        }
    }
}
