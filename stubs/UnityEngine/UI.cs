// Stand-in for the Unity engine: UnityEngine.UI components and UnityEngine.EventSystems.EventSystem (no layout or input).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : MonoBehaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        //the last one enabled
        public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only the property is set here; Unity also sends deselect and select events to the old
        /// and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => systems.Add(this);

        void OnDisable() => systems.Remove(this);

        internal static void Clear() => systems.Clear();
    }
}
