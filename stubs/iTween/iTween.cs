// Stand-in for iTween (Pixelplacement): FadeTo as a component that fades the object's material alpha over frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> running = new List<iTween>();

	string tweenName;
	float from, to, time = 1f, delay, elapsed;
	bool fading, forward = true;
	LoopType loopType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Fades to "amount" (or "alpha" when no amount is given) in "time" seconds after "delay".
	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.tweenName = (string)args["name"];
		t.to = Convert.ToSingle(args.ContainsKey("amount") ? args["amount"] : args["alpha"]);
		if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("loopType")) t.loopType = (LoopType)args["loopType"];
		running.Add(t);
	}

	public static void StopByName(string name)
	{
		foreach (iTween t in running.ToArray())
		{
			if (t.tweenName != name) continue;
			running.Remove(t);
			Destroy(t);
		}
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	void Update()
	{
		// Only this object's own Renderer fades here; iTween also fades children by default.
		Renderer r = GetComponent<Renderer>();
		if (!fading)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			fading = true;
			if (r != null) from = r.material.color.a;
		}
		elapsed += Time.deltaTime;
		// The fade is linear in time here, unlike iTween, whose default ease type is easeOutExpo.
		float f = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		if (r != null)
		{
			Color c = r.material.color;
			c.a = forward ? from + (to - from) * f : to + (from - to) * f;
			r.material.color = c;
		}
		if (f < 1f) return;
		elapsed = 0f;
		if (loopType == LoopType.pingPong) forward = !forward;
		else if (loopType == LoopType.none) { running.Remove(this); Destroy(this); }
	}
}
