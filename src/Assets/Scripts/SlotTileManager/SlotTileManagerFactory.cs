/*
 * Gives each tile-manager type T one cached component hosted on the scene's "Canvas" object. The
 * component is found or added on first access. Because the fields are static in a generic class,
 * each T keeps its own root and instance. Both are nulled in the derived managers' OnDestroy, so
 * the next access looks them up again.
 */
using UnityEngine;

public class SlotTileManagerFactory<T>:SlotTileManager where T:MonoBehaviour {

	protected static GameObject animationRoot;  //根视图

	protected static T instance = null;   //实例
	
	static string rootName = "Canvas";  //默认视图
	
	
	/// <summary>
	/// Gets the instance.
	/// 
	/// 实例
	/// </summary>
	/// <value>The instance.</value>
	public static T Instance {
		get {
			//如果是空
			if (SlotTileManagerFactory<T>.animationRoot == null)
			{
				
				//从场景中找出来
				SlotTileManagerFactory<T>.animationRoot = GameObject.Find (rootName);
				
				// If no Canvas is found, the getter only logs a message and still goes on to use
				// the root.
				if (SlotTileManagerFactory<T>.animationRoot == null) {
					//没有找到就抛出{节点..}
					Debug.Log ("please create a gameobject named " + rootName);
				}
			}
			
			//实例化找出”子组件“
			if (SlotTileManagerFactory<T>.instance == null)
			{
				lock (_lock){
					SlotTileManagerFactory<T>.instance =  SlotTileManagerFactory<T>.animationRoot.GetComponent<T>();
					
					// When the Canvas has no T component, one is added, so the getter creates the
					// manager on demand.
					if (SlotTileManagerFactory<T>.instance == null)
					{ 
						//没有找到”子组件模板“就脚本挂接上
						SlotTileManagerFactory<T>.instance = SlotTileManagerFactory<T>.animationRoot.AddComponent<T>();
					}
				}
			}
			
			return SlotTileManagerFactory<T>.instance;
		}
		set {
			SlotTileManagerFactory<T>.instance = value;
		}
	}
	
	static object _lock = new object();
}
