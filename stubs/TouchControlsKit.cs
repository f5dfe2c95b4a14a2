// Stand-in for the Touch Controls Kit asset: a touchpad whose axes follow one finger's drag.
using System.Collections.Generic;
using UnityEngine;

namespace TouchControlsKit {
	public enum EAxisType { Horizontal, Vertical }

	public class TCKTouchpad : MonoBehaviour {
		internal static readonly Dictionary<string, TCKTouchpad> all = new();
		public string identifier;
		public bool isActive = true;
		/// <summary>Axis units per pixel dragged in a frame.</summary>
		public float sensitivity = 0.01f;
		void Awake() => all[identifier] = this;
	}

	public static class TCKInput {
		/// <summary>One finger's drag this frame; 0 while the touchpad is not active.</summary>
		public static float GetAxis(string controllerName, EAxisType axis) {
			if (!TCKTouchpad.all.TryGetValue(controllerName, out var pad) || !pad.isActive || Input.touchCount != 1) return 0;
			var d = Input.GetTouch(0).deltaPosition;
			return (axis == EAxisType.Horizontal ? d.x : d.y) * pad.sensitivity;
		}
	}
}
