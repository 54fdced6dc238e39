/*
 * Gives a MonoBehaviour type one shared instance. Instance returns the cached object; failing
 * that, the first one FindObjectOfType finds; failing that, Create makes a GameObject named after
 * the type and adds the component. When the application quits, the holding GameObject is destroyed
 * immediately.
 */
using UnityEngine;

/// <summary>
///     在整个程序周期里,MonoBehaviour 类型的Unity 脚本只有一个实例,该类的对象对Unity 3d是可见的 .
/// </summary>
/// <typeparam name="T">
/// </typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	#region Static Fields

	/// <summary>
	///     实例变量
	/// </summary>
	private static T s_instance;

	#endregion

	#region Public Properties

	/// <summary>
	///     使用单间实例(该类是一个MonoBehavior类)
	/// </summary>
	public static T Instance
	{
		get
		{
			if (s_instance != null)
			{
				return s_instance;
			}

			// 尝试获取实例.
			s_instance = FindObjectOfType<T>();
			if (s_instance != null)
			{
				if (s_instance != null)
				{
					return s_instance;
				}
			}

			Create();
			return s_instance;
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	///     创建Monobehavior实例
	/// </summary>
	public static void Create()
	{
		string typeName = typeof(T).ToString();

		var singletonObject = new GameObject { name = typeName };
		// Create replaces the cached instance without checking, so a direct call while one exists
		// makes a second object.
		s_instance = singletonObject.AddComponent<T>();
		Transform tranform = singletonObject.transform;
		tranform.position = Vector3.zero;
		tranform.rotation = Quaternion.identity;

		LogManager.Log("MonoSingleton " + typeName + " Created.");
	}

	/// <summary>
	///     应用程序关闭是自动析构
	/// </summary>
	protected virtual void OnApplicationQuit()
	{
		///退出游戏结束单态
		DestroyImmediate(gameObject);
	}

	#endregion
}
