/// <summary>
///     单例虚基类,所有需要使用单例特性的类继承自它.
/// </summary>
/// <typeparam name="T">
///     任意需要使用单例的类
/// </typeparam>
public class Singleton<T> where T : Singleton<T>, new()
{
    /// <summary>
    ///     当前类的实例
    /// </summary>
    private static T s_instance;

    /// <summary>
    ///     使用单间实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (s_instance != null) return s_instance;
            s_instance = new T();
            return s_instance;
        }
    }

    /// <summary>
    ///     建立类的实例
    /// </summary>
    public void Create()
    {
    }
}
