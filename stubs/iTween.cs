// A small working replacement of the iTween library: only Hash and the two shakes that CameraScript calls.
// A shake jitters the object's position (rotation) by up to x, y, z for the given time, then puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none }
	public enum EaseType { linear }

	static System.Random random = new System.Random();
	bool rotation;
	Vector3 amount, start;
	float end;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ShakePosition(GameObject target, Hashtable args) { Shake(target, args, false); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Shake(target, args, true); }

	static void Shake(GameObject target, Hashtable args, bool rotation) {
		var shake = target.AddComponent<iTween>();
		shake.rotation = rotation;
		shake.amount = new Vector3(Value(args, "x"), Value(args, "y"), Value(args, "z"));
		shake.start = rotation ? target.transform.rotation.eulerAngles : target.transform.position;
		shake.end = Time.time + Value(args, "time");
	}

	static float Value(Hashtable args, string key) => System.Convert.ToSingle(args[key]);
	static float Jitter(float max) => (float)(random.NextDouble() * 2 - 1) * max;

	void Update () {
		bool done = Time.time >= end;
		var at = done ? start : start + new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z));
		if (rotation) transform.rotation = Quaternion.Euler(at);
		else transform.position = at;
		if (done) Destroy(this);
	}
}
