// Stand-in for the iTween asset: MoveTo along a path, linear, after a delay, facing along the path,
// then sends oncomplete to its target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }
	Hashtable args;
	Vector3[] points;
	float elapsed;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Moves from where the object stands through the path's nodes; replaces a running move.</summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.args = args;
		tween.points = null;
		tween.elapsed = 0;
	}

	void Update() {
		if (args == null) return;
		elapsed += Time.deltaTime;
		float t = (elapsed - Convert.ToSingle(args["delay"])) / Convert.ToSingle(args["time"]);
		if (t < 0) return;
		points ??= new[] { transform.position }.Concat(((Transform[])args["path"]).Select(n => n.position)).ToArray();
		float d = Math.Min(t, 1) * Enumerable.Range(1, points.Length - 1).Sum(n => Vector3.Distance(points[n - 1], points[n]));
		int i = 0;
		for (; i < points.Length - 2 && d >= Vector3.Distance(points[i], points[i + 1]); i++) d -= Vector3.Distance(points[i], points[i + 1]);
		transform.position = Vector3.MoveTowards(points[i], points[i + 1], d);
		if (Equals(args["orienttopath"], true)) transform.rotation = Quaternion.LookRotation(points[i + 1] - points[i]);
		if (t >= 1) {
			var done = args;
			args = null;
			((GameObject)done["oncompletetarget"]).SendMessage((string)done["oncomplete"]);
		}
	}
}
