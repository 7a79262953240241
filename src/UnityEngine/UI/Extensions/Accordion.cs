/*
 * Stores the transition settings of an accordion group; the required components give it a vertical
 * layout, size fitting and a toggle group. It holds only the mode and duration, with properties
 * that read and write the serialized fields.
 */
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        [SerializeField]
        private Transition m_Transition = Transition.Instant;
        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        /// <summary>
        /// Transition mode for the Accordion element.
        /// </summary>
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }


        /// <summary>
        /// Transition duration mode for the Accordion element.
        /// </summary>
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }


        public enum Transition
        {
            Instant,
            Tween
        }
    }
}
