/*
 * Tints every child renderer except one named Shadow, and skips the repaint when the requested
 * color equals the last one applied.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin {
	public class ColoredObject : MonoBehaviour {
		protected Renderer		  _shadowRenderer;
		protected List<Renderer>   _renderers = new List<Renderer>();
		protected Color			_highlightColor = Color.white;

		protected virtual void Awake() {
			_renderers.AddRange(GetComponentsInChildren<Renderer>());
			Transform shadowTransform = transform.Find("Shadow");
            _shadowRenderer = shadowTransform ? shadowTransform.GetComponent<Renderer>() : null;
			_renderers.Remove(_shadowRenderer);
		}

		public void Highlight(bool highlight) {
			// True picks orange, the midpoint of red and yellow; false picks white.
			Highlight(highlight ? (Color.red + Color.yellow) / 2f : Color.white);
		}

		public virtual void Highlight(Color color) {
			// _highlightColor starts white, so Highlight(false) on a fresh object changes no
			// materials.
			if (_highlightColor != color) {
				_highlightColor = color;
				_renderers.ForEach((r) => {
					if (r) {
						r.material.color = color;
					}
				});
			}
		}
	}
}
