/*
 * Converts packed RGB integers to opaque Unity colors and exposes one fixed text color made that
 * way.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  色管理
	/// </summary>
	public class ColorManager : Singleton<ColorManager> {

		protected ColorManager() {}

		public static Color ToRGB(uint val) {
			const float k = 1f / 255f;
			var col = Color.black;
			// Each byte is scaled to 0..1, e.g. 0x102030 gives r 16/255, g 32/255, b 48/255.
			col.r = k * ((val >> 16) & 0xff);
			col.g = k * ((val >> 8) & 0xff);
			col.b = k * (val & 0xff);
			col.a = 1f;
			return col;
		}

		public Color TextBest {
			get {
				return ToRGB (0xff2a2a);
			}
		}

	}

}
