// Stand-in for Unity's UI system (UnityEngine.UI controls and UnityEngine.CanvasGroup). Not Unity's code.
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        static readonly Material defaultMaterial = new Material { name = "Default UI Material" };
        // A graphic draws with the shared default material.
        public Material material => defaultMaterial;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Stand-in only: a tap on the button, heard when the button can take it.
        public bool Click()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;

        // Toggles under the same parent stand in for a ToggleGroup: one turned on turns the others off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                Transform parent = transform.parent;
                for (int i = 0; value && parent != null && i < parent.childCount; i++)
                {
                    Toggle t = parent.GetChild(i).GetComponent<Toggle>();
                    if (t != null && t != this) t.isOn = false;
                }
                onValueChanged.Invoke(value);
            }
        }

        // Stand-in only: a tap on the toggle, heard when it can take it: among sibling Toggles it becomes the
        // chosen one, alone it flips.
        public bool Click()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            Transform parent = transform.parent;
            bool grouped = false;
            for (int i = 0; parent != null && i < parent.childCount; i++)
                grouped |= parent.GetChild(i) != transform && parent.GetChild(i).GetComponent<Toggle>() != null;
            isOn = grouped || !isOn;
            return true;
        }

        // Gives the toggle the focus only; its value stays.
        public void Select()
        {
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0f, maxValue = 1f;
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
    }
}
