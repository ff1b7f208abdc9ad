/*
 * Holds the transition settings of an accordion group: whether changes happen instantly or by
 * tween, and how long a tween lasts. Public properties read and write the serialized fields. The
 * object must also carry a vertical layout group, a content size fitter and a toggle group.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	public class Accordion : MonoBehaviour
	{
		public enum Transition {
			Instant,
			Tween
		}
		[SerializeField]
		private Transition m_Transition = 0;
		[SerializeField]
		private float m_TransitionDuration = 0.3f;

		public Transition transition
		{
            get { return m_Transition; }
            set { m_Transition = value; }
        }

		public float transitionDuration
        {
            get { return m_TransitionDuration; }
            set { m_TransitionDuration = value; }
        }
	}
}
