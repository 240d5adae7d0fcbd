// Stand-in for the UiEffect plug-in's GradientColor (a UI mesh effect that tints vertices from top
// to bottom). Nothing is drawn here: the component only holds its colours.
using UnityEngine;

namespace UiEffect
{
	public class GradientColor : MonoBehaviour
	{
		public Color colorTop = Color.white;
		public Color colorBottom = Color.white;
	}
}
