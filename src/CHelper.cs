/*
 * Static helpers for creating and parenting GameObjects and primitives, building colors from 0–255
 * components, parsing values out of strings, and making uniform or weighted random choices.
 * Parsers that take an error value return it instead of throwing, and several log a warning.
 * Vector and color parsing are layered: Vector4Parse splits the text and converts each part to a
 * float, and Vector3Parse, Vector2Parse and GetColor(string) truncate its result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class CHelper : MonoBehaviour {
	#region GetUtility
	/// <summary>
	/// Gets the array.
	/// </summary>
	/// <returns>The array.</returns>
	/// <param name="arr">Arr.</param>
	public static T[] GetArray<T>(params T[] arr){
		return arr;
	}

	/// <summary>
	/// Gets the index of the array value.
	/// </summary>
	/// <returns>The array value.</returns>
	/// <param name="arr">Arr.</param>
	/// <param name="idx">Index.</param>
	/// <param name="error">Error.</param>
	public static T GetArrayValue<T>(T[] arr, int idx, T error = default(T)){
		// An out-of-range index, negative included, logs a warning and returns the error value
		// instead of throwing.
		if(idx >= 0 && idx < arr.Length){
			return arr[idx];
		}
		Debug.LogWarning(string.Format("{0} array out of range : {1}/{2}", typeof(T), idx, arr.Length));
		return error;
	}

    /// <summary>
    /// 支援Substring(“OO”, “OO”)這查詢不夠友善的輸入方式
    /// </summary>
    /// <param name="orginal"></param>
    /// <param name="mark"></param>
    /// <param name="removeMark"></param>
    /// <returns></returns>
	public static string Substring(string orginal, string mark, bool removeMark = false){
		// With removeMark the result starts after the mark, otherwise at it, so "key=value" with
		// "=" gives "value" or "=value".
		int startIdx = orginal.IndexOf(mark);
		return orginal.Substring(removeMark ? startIdx + mark.Length : startIdx);
	}
	
	/// <summary>
	/// Ucs1 the first [ The First letter was Capical.]
	/// </summary>
	/// <returns>The first.</returns>
	/// <param name="idx">Index.</param>
	public static string ucfirst(string str){
		// The whole string is lowercased before the first character is capitalised, so "hELLO"
		// becomes "Hello"; null and empty strings are returned unchanged.
		if(!string.IsNullOrEmpty(str)){
			string l = str.ToLower();
			string t = l[0].ToString().ToUpper();
			return t + l.Substring(1);
		}
		return str;
	}

	/// <summary>
	/// 有時會把 Enum 設成 0 1 2 3 的數字, 為了使用方便要把那樣的 Int 記錄還原成Enum
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="d">D.</param>
	/// <param name="error">Error.</param>
	public static T EnumParse<T>(int d, int error = 0){
		// d is matched as an underlying value, not a position: the index where d appears in
		// Enum.GetValues picks the name at the same index in Enum.GetNames, and that name is
		// parsed.
		List<int> list = new List<int>();
		string[] names = Enum.GetNames(typeof(T));
		var vars = Enum.GetValues(typeof(T));
		foreach(int i in vars){
			list.Add(i);
		}
		
		int idx = list.FindIndex(i => i == d);
		if(idx >= 0 && idx < names.Length){
			return EnumParse<T>(names[idx]);
		}
		Debug.LogWarning(string.Format("Failed to parse enum of {0} by int : {1}", typeof(T), d));
		// When d is not a defined value, a nonzero error is looked up the same way; otherwise
		// default(T) is returned.
		if(error != 0){
			return EnumParse<T>(error);
		}
		return default(T);
	}

	/// <summary>
	/// 幫Enum.Parse加上try-catch的保護
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="name">Name.</param>
	/// <param name="error">Error.</param>
	public static T EnumParse<T>(string name, int error = 0){
		// Enum.Parse accepts a member name or a numeric string. Other input lands in the catch,
		// which retries it as an integer value before returning default(T).
		try{
			return (T)Enum.Parse(typeof(T), name);
		}catch(Exception e){
			int d = GetInt(name, int.MinValue);
			if(d != int.MinValue){
				return EnumParse<T>(d, error);
			}

			Debug.LogWarning(string.Format("Failed to parse enum of {0}: {1}\nException : {2}", typeof(T), name, e.Message));
		}
		return default(T);
	}
	#endregion

	#region AddChild
	/// <summary>
	/// Sets the parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="go">Go.</param>
	/// <param name="pos">Position.</param>
	public static void SetParent(GameObject parent, GameObject go, Vector3 pos){
		// Unity's null check on parent: without a parent the object stays at the root and only
		// local position and scale are set, and with one it also takes the parent's layer.
		if(parent){
			go.transform.SetParent(parent.transform);
			go.layer = parent.layer;
		}
		go.transform.localPosition = pos;
		go.transform.localScale = Vector3.one;
	}
	
	public static GameObject AddChild(GameObject parent){
		return AddChild(parent, Vector3.zero, "GameObject");
	}
	
	public static GameObject AddChild(GameObject parent, Vector3 pos, string name){
		GameObject go = new GameObject(name);
		SetParent(parent, go, pos);
		// Rotation is reset here but not in SetParent, so the prefab overload keeps the prefab's
		// own rotation.
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
	
	public static GameObject AddChild(GameObject parent, GameObject prefab){
		GameObject go = Instantiate(prefab);
		SetParent(parent, go, Vector3.zero);
		return go;
	}
	
	public static T AddChild<T>() where T : Behaviour{
		return AddChild<T>(null);
	}
	
	public static T AddChild<T>(GameObject parent) where T : Behaviour{
		// The new GameObject is named after the component type's full name.
		return AddChild<T>(parent, Vector3.zero, typeof(T).ToString());
	}
	
	public static T AddChild<T>(GameObject parent, Vector3 pos) where T : Behaviour{
		return AddChild<T>(parent, pos, typeof(T).ToString());
	}
	
	public static T AddChild<T>(GameObject parent, Vector3 pos, string name) where T : Behaviour{
		GameObject go = AddChild(parent, pos, name);
		return go.AddComponent<T>();
	}
	
	public static T GetStatic<T>(T pointer) where T : MonoBehaviour{
		// pointer is passed by value, so the caller must store the returned component; a null
		// pointer creates a new root GameObject carrying T on every call.
		if(pointer == null){
			pointer = AddChild<T>();
		}
		return pointer;
	}
	
	public static Vector3 Vector3Near(Vector3 curr, Vector3 v1, Vector3 v2){
		float dis1 = Vector3.Distance(curr, v1);
		float dis2 = Vector3.Distance(curr, v2);
		// Ties go to v1.
		return dis1 <= dis2 ? v1 : v2;
	}
	
	public static T GetBuiltinResource<T>(string name) where T : UnityEngine.Object{
		return Resources.GetBuiltinResource<T>(name);
	}
	
	public static GameObject AddChild(GameObject parent, PrimitiveType type, Vector3 pos){
		GameObject go = GameObject.CreatePrimitive(type);
		// Unlike the other AddChild overloads, parent is used without a check, so it must not be
		// null.
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
	#endregion

	#region Color
	/// <summary>
	/// a is on the 0–255 scale: 128 gives alpha 128/255, about 0.5, and values above 255 clamp to
	/// 1.
	/// </summary>
	public static void SetColorAlpha32(ref Color color, float a = 255f){
		SetColorAlpha(ref color, a / 255f);
	}

	public static void SetColorAlpha(ref Color color, float a = 1f){
		color.a = Mathf.Clamp01(a);
	}

	/// <summary>
	/// Each component is divided by 255, so GetColor(255, 128, 0) gives (1, about 0.5, 0, 1);
	/// nothing is clamped here.
	/// </summary>
	public static Color GetColor(float r, float g, float b, float a = 255f){
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static Color GetColor(float rgb, float a = 255f){
		return GetColor(rgb, rgb, rgb, a);
	}

	public static Color GetColor(Color c, float a){
		SetColorAlpha(ref c, a);
		return c;
	}

	/// <summary>
	/// Text such as "255,128,0" goes through Vector3Parse, so missing components read as 0, any
	/// fourth value is ignored, and alpha is always opaque.
	/// </summary>
	public static Color GetColor(string s, char split = ','){
		Vector3 v = Vector3Parse(s, split);
		return GetColor(v.x, v.y, v.z, 255f);
	}
	#endregion

	#region Parse
	public static Vector2 Vector2Parse(string s, char split = ','){
		Vector3 v = Vector3Parse(s, split);
		return new Vector2(v.x, v.y);
	}

	public static Vector3 Vector3Parse(string s, char split = ','){
		Vector4 v = Vector4Parse(s, split);
		return new Vector3(v.x, v.y, v.z);
	}

	public static Vector4 Vector4Parse(string s, char split = ','){
		// Four slots are always filled: missing or unparsable parts become 0 and extra parts are
		// dropped, so "1,2" yields (1, 2, 0, 0).
		string[] parts = s.Split(split);
		float[] values = new float[4];
		for(int i = 0; i < values.Length; i++){
			if(i < parts.Length){
				values[i] = GetFloat(parts[i], 0f);
			}
		}
		return new Vector4(values[0], values[1], values[2], values[3]);
	}

	public static bool GetBool(string s, bool error = false){
		if(!string.IsNullOrEmpty(s)){
			bool result = false;
			// bool.TryParse takes "true" or "False" in any case. Other text is read as an integer,
			// so "1" is true while "0" and "abc" are false rather than the error value, which only
			// covers null or empty input.
			if(bool.TryParse(s, out result)){
				return result;
			}
			return GetInt(s, 0) != 0;
		}
		return error;
	}

	public static int GetInt(string s, int error = 0){
		if(!string.IsNullOrEmpty(s)){
			int result = 0;
			if(int.TryParse(s, out result)){
				return result;
			}
		}
		return error;
	}

	public static float GetFloat(string s, float error = 0f){
		if(!string.IsNullOrEmpty(s)){
			float result = 0f;
			// A percent sign turns the value into a multiplier: "50%" returns 1.5 and "-20%"
			// returns 0.8, while "0.5" is returned as is.
			bool isPercent = s.Contains("%");
			if(isPercent){
				s = s.Replace("%", string.Empty);
			}
			if(float.TryParse(s, out result)){
				return isPercent ? 1f + result / 100f : result;
			}
		}
		return error;
	}

	public static double GetDouble(string s, double error = 0d){
		if(!string.IsNullOrEmpty(s)){
			double result = 0d;
			if(double.TryParse(s, out result)){
				return result;
			}
		}
		return error;
	}

	/// <summary>
	/// Both bounds come from the int overload of GetRange, so fractions are dropped and "3-7"
	/// yields a float between 3 and 7, in either order. A single number such as "5" makes the
	/// second bound 0 after a warning, giving a value between 0 and 5. Equal bounds return that
	/// bound without drawing.
	/// </summary>
	public static float GetRandomRange(string s, char split = '-'){
		float from = GetRange(s, 0, split);
		float to = GetRange(s, 1, split);
		float result = from != to ? UnityEngine.Random.Range(Mathf.Min(from, to), Mathf.Max(from, to)) : from;
		Debug.Log(string.Format("GetRandomRange random({0},{1}) = {2} | string : {3}", from, to, result, s));
		return result;
	}

	public static int GetRange(string s, int idx, char split = '-'){
		if(!string.IsNullOrEmpty(s)){
			string[] parts = s.Split(split);
			return GetInt(GetArrayValue(parts, idx, string.Empty), 0);
		}
		return 0;
	}

	/// <summary>
	/// f is truncated to an index, so 1.9 reads the second part; a missing part logs a warning and
	/// gives 0.
	/// </summary>
	public static float GetRange(string s, float f, char split = '-'){
		int idx = (int)f;
		if(!string.IsNullOrEmpty(s)){
			string[] parts = s.Split(split);
			return GetFloat(GetArrayValue<string>(parts, idx, null), 0f);
		}
		return 0f;
	}

	/// <summary>
	/// Null or empty text gives an empty array rather than one element, and each part that fails to
	/// parse becomes error.
	/// </summary>
	public static int[] GetIntArray(string str, char split = ',', int error = 0){
		if(string.IsNullOrEmpty(str)){
			return new int[0];
		}
		string[] parts = str.Split(split);
		return GetIntArray(parts, error);
	}

	public static int[] GetIntArray(string[] arr, int error = 0){
		int[] result = new int[arr.Length];
		for(int i = 0; i < arr.Length; i++){
			result[i] = GetInt(arr[i], error);
		}
		return result;
	}

	public static double GetCurrentDateTime(int GMT = 8){
		// This returns seconds since the Unix epoch measured on a clock shifted by GMT hours, so
		// the default 8 gives the UTC value plus 28800.
		TimeSpan span = DateTime.UtcNow.AddHours(GMT) - new DateTime(1970, 1, 1);
		return span.TotalSeconds;
	}

	/// <summary>
	/// A missing key logs a warning and returns default(T2) instead of throwing.
	/// </summary>
	public static T2 SafeGetDictValue<T1, T2>(Dictionary<T1, T2> dict, T1 key){
		T2 value;
		if(dict.TryGetValue(key, out value)){
			return value;
		}
		Debug.LogWarning("Failed get value from dict with key : " + key);
		return default(T2);
	}

	/// <summary>
	/// split goes only between elements, so {1, 2, 3} gives "1,2,3" and an empty array gives an
	/// empty string.
	/// </summary>
	public static string GetStringByArray<T>(T[] arr, string split = ","){
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < arr.Length; i++){
			if(i > 0){
				builder.Append(split);
			}
			builder.Append(arr[i].ToString());
		}
		return builder.ToString();
	}

	public static Vector2 GetRandomVector2(float min, float max){
		return GetRandomVector2(Vector2.one * min, Vector2.one * max);
	}

	public static Vector2 GetRandomVector2(Vector2 min, Vector2 max){
		float x = UnityEngine.Random.Range(min.x, max.x);
		float y = UnityEngine.Random.Range(min.y, max.y);
		return new Vector2(x, y);
	}

	public static Vector3 GetRandomVector3(float min, float max){
		return GetRandomVector3(Vector3.one * min, Vector3.one * max);
	}

	/// <summary>
	/// x and y come from GetRandomVector2 and z is drawn separately, each with the float
	/// Random.Range, whose bounds are inclusive.
	/// </summary>
	public static Vector3 GetRandomVector3(Vector3 min, Vector3 max){
		Vector2 xy = GetRandomVector2((Vector2)min, (Vector2)max);
		float x = xy.x;
		float y = xy.y;
		float z = UnityEngine.Random.Range(min.z, max.z);
		return new Vector3(x, y, z);
	}

	public static Vector3[] GetVector3Array(string str, char split = '|'){
		// Points are separated by '|' and components by ',', so "1,2,3|4,5" gives (1, 2, 3) and
		// (4, 5, 0).
		string[] parts = str.Split(split);
		Vector3[] result = new Vector3[parts.Length];
		for(int i = 0; i < parts.Length; i++){
			result[i] = Vector3Parse(parts[i], ',');
		}
		return result;
	}
	#endregion

	#region AddChildPrimitive
	
	/// <summary>
	/// Unlike AddChild, only the local position is set here and rotation and scale are not reset.
	/// An empty name falls back to the primitive type's name.
	/// </summary>
	public static GameObject AddChildPrimitive(GameObject parent, Vector3 pos, string name, PrimitiveType type){
		GameObject go = GameObject.CreatePrimitive(type);
		if(parent){
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = pos;
		go.name = string.IsNullOrEmpty(name) ? type.ToString() : name;
		return go;
	}
	
	/// <summary>
	/// AddChildPrimitive with cube.
	/// </summary>
	public static T AddChildPrimitive<T>() where T : Behaviour{
		return AddChildPrimitive<T>(null, Vector3.zero, string.Empty, PrimitiveType.Cube);
	}
	/// <summary>
	/// AddChildPrimitive with cube.
	/// </summary>
	public static T AddChildPrimitive<T>(Vector3 pos) where T : Behaviour{
		return AddChildPrimitive<T>(null, pos, string.Empty, PrimitiveType.Cube);
	}
	/// <summary>
	/// Adds the child primitive.
	/// </summary>
	/// <returns>The child primitive.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="pos">Position.</param>
	/// <param name="name">Name.</param>
	/// <param name="type">Type.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T AddChildPrimitive<T>(GameObject parent, Vector3 pos, string name = "", PrimitiveType type = PrimitiveType.Cube) where T : Behaviour{
		GameObject go = AddChildPrimitive(parent, pos, name, type);
		// This replaces the name set above, so with no name given the object is named after T
		// instead of the primitive type.
		go.name = string.IsNullOrEmpty(name) ? typeof(T).ToString() : name;
		return go.AddComponent<T>();
	}
	#endregion 

	#region Determine
	/// <summary>
	/// 不論幾個元素，以不定參數來判斷內容式Array.Contains的包裝
	/// </summary>
	/// <returns><c>true</c>, if contains was arrayed, <c>false</c> otherwise.</returns>
	/// <param name="t">T.</param>
	/// <param name="arr">Arr.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool ArrayContains<T>(T t, params T[] arr){
		return ArrayContains(arr, t);
	}

	/// <summary>
	/// Arrays the contains.
	/// </summary>
	/// <returns><c>true</c>, if contains was arrayed, <c>false</c> otherwise.</returns>
	/// <param name="arr">Arr.</param>
	/// <param name="t">T.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool ArrayContains<T>(T[] arr, T t){
		// arr is copied into a list so List.Contains can compare with the default equality
		// comparer.
		List<T> list = new List<T>(arr);
		return list.Contains(t);
	}

	public static float Median(params float[] arr){
		if(arr.Length > 0){
			List<float> target = new List<float>(arr);
			target.Sort((f1, f2) => f1.CompareTo(f2));
			// After sorting, mid is the middle index for an odd count and the lower of the two
			// middle indexes for an even one. For 5 values mid is 2, and for 4 values mid is 1 and
			// indexes 1 and 2 are averaged. An empty array returns 0.
			int mid = (target.Count - 1) / 2;
			if(target.Count % 2 == 1){
				return target[mid];
			}
			return Average(target[mid], target[mid + 1]);
		}
		return 0;
	}
	#endregion

	#region Math
	public static float Average(params float[] arr){
		return arr.Length > 0 ? Sum(arr) / arr.Length : 0;
	}
	
	public static float Sum(params float[] arr){
		float _sum = 0;
		foreach(float f in arr){
			_sum += f;
		}
		return _sum;
	}
	
	public static int Sum(params int[] arr){
		int _sum = 0;
		foreach(int i in arr){
			_sum += i;
		}
		return _sum;
	}
	
	public static int GetRandomIdx(params float[] arr){
		// Weighted pick: with weights {1, 3} the draw lies between 0 and 4, a draw below 1 returns
		// 0 and the rest return 1. With no weights or all zero weights the draw is 0, no running
		// total exceeds it, and -1 is returned.
		float randVal = UnityEngine.Random.Range(0, Sum(arr));
		float res = 0;
		for(int i = 0; i < arr.Length; i++){
			res += arr[i];
			if(randVal < res){
				return i;
			}
		}
		return -1;
	}
	#endregion

	#region Random 
	/// <summary>
	/// 依照[1][1]權重隨機，並回傳 array 內的物件
	/// </summary>
	/// <returns>Item by rate.</returns>
	/// <param name="arr">Arr.</param>
	/// <param name="rate">Rate.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetRandomItem<T>(T[] arr, float[] rate){
		for(int i = 0; i < arr.Length; i++){
			Debug.Log(string.Format("Item: {0}, Rate: {1}", arr[i].ToString(), rate[i].ToString()));
		}

		// A -1 index from GetRandomIdx becomes default(T) after GetArrayValue's warning. rate must
		// be at least as long as arr, since the logging loop reads rate[i] for each item.
		return GetArrayValue(arr, GetRandomIdx(rate));
	}
	
	/// <summary>
	/// c#的反射亂數使用起來不方便...
	/// </summary>
	/// <returns>The random item.</returns>
	/// <param name="arr">Arr.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetRandomItem<T>(params T[] arr){
		if(arr.Length == 0){
			return default(T);
		}
		
		// The int Random.Range excludes its upper bound, so every index it returns is valid.
		int idx = UnityEngine.Random.Range(0, arr.Length);
		return arr[idx];
	}
	
	public static bool GetRandomBool(int rate, int min = 0, int max = 100){
		int range = max - min;
		if(range <= 0){
			return false;
		}
		// rate distinct winners are drawn from [min, max), then one more number is drawn from the
		// same range and the result is true if it is a winner. The chance is rate / (max - min),
		// so rate 30 with the defaults gives 30%. An empty range returns false.
		rate = Mathf.Clamp(rate, 0, range);
		
		List<int> lList = new List<int>();
		List<int> trueNumbers = new List<int>();
		for(int i = min; i < max; i++){
			lList.Add(i);
		}
		for(int i = 0; i < rate; i++){
			int rand = GetRandomItem(lList.ToArray());
			trueNumbers.Add(rand);
			lList.Remove(rand);
		}
		
		int ret = UnityEngine.Random.Range(min, max);
		StringBuilder builder = new StringBuilder("GetRandomBool - random : ");
		for(int i = 0; i < trueNumbers.Count; i++){
			if(i > 0){
				builder.Append(", ");
			}
			builder.AppendFormat("{0}", trueNumbers[i]);
		}
		builder.AppendFormat(". result : {0}", ret);
		
		return trueNumbers.Contains(ret);
	}
	
	/// <summary>
	/// 將角度轉換成介於 -180 ~ 180 度之間
	/// </summary>
	/// <returns>The to1800.</returns>
	/// <param name="degree">Degree.</param>
	public static float To180(float degree){
		// Whole turns are subtracted or added until the angle lies in [-180, 180]: 270 becomes
		// -90, -540 becomes -180, and 180 stays 180.
		for(;degree > 180; degree -= 360);
		for(;degree < -180; degree += 360);
		return degree;
	}
	
	/// <summary>
	/// 將角度轉換成 0 ~ 360 度
	/// </summary>
	/// <returns>The to360.</returns>
	/// <param name="degree">Degree.</param>
	public static float To360(float degree){
		// The same loops for [0, 360]: -90 becomes 270, and 720 becomes 360, because 360 itself is
		// not reduced.
		for(; degree > 360; degree -= 360);
		for(; degree < 0; degree += 360);
		return degree;
	}
	#endregion
}
