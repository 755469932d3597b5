/*
 * Singleton that turns SimpleJSON nodes into typed values with Unity's JsonUtility. It handles
 * single values, flat arrays and jagged arrays, converting element by element.
 */
namespace EvdeNor.SlotConfig {
	using System;
	using UnityEngine;
	using SimpleJSON;

	public class JsonConfigHelper {
	    public static JsonConfigHelper Instance = new JsonConfigHelper();

	    private JsonConfigHelper() {
	    }

	    public T Convert<T>(JSONNode node) {
	        // A null node yields default(T), such as 0 for int; the array methods return null for
	        // a null node instead.
	        if (node == null) {
	            return default(T);
	        }
	        System.Type type = typeof(T);
	        // JsonUtility only parses a JSON object, so a value type is wrapped as {"t":value} and
	        // read back from the helper's t field. For example, a node value of 3 is parsed from
	        // {"t":3}.
	        if (type.IsValueType) {
	            return JsonUtility.FromJson<ValueTypeHelper<T>>("{\"t\":" + node.Value + "}").t;
	        }
	        return JsonUtility.FromJson<T>(node.ToString());
	    }

	    public T[] ConvertArray<T>(JSONNode node) {
	        if (node == null) {
	            return null;
	        }
	        JSONArray jsonArray = node.AsArray;
	        T[] array = new T[jsonArray.Count];
	        for (int i = 0; i < array.Length; i++) {
	            array[i] = Convert<T>(jsonArray[i]);
	        }
	        return array;
	    }

	    public T[][] ConvertArray2D<T>(JSONNode node) {
	        if (node == null) {
	            return null;
	        }
	        JSONArray jsonArray = node.AsArray;
	        T[][] array = new T[jsonArray.Count][];
	        for (int i = 0; i < array.Length; i++) {
	            // Each row converts separately, so rows can differ in length.
	            array[i] = ConvertArray<T>(jsonArray[i].AsArray);
	        }
	        return array;
	    }
	}
}
