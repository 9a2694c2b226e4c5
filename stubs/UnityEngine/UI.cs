// Stand-in for Unity's UI (UnityEngine.UI; Unity is not on this machine): graphics keep their colour,
// material, text and sprite; a Button hands a pointer click to its onClick. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;

        [SerializeField] Material m_Material;

        [field: SerializeField] public Color color { get; set; } = Color.white;

        // One material shared by every graphic that has none of its own, as in Unity.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                }
                return defaultMaterial;
            }
        }

        public Material material
        {
            get => m_Material != null ? m_Material : defaultGraphicMaterial;
            set => m_Material = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Font font { get; set; }
        [field: SerializeField] public int fontSize { get; set; } = 14;

        // There are no glyph metrics here: each character counts 0.55 of the font size, the widest line wins.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in text.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.55f;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }

        // The sprite's size in pixels (at the canvas' 100 reference pixels per unit).
        public void SetNativeSize()
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (sprite != null && rt != null)
            {
                float scale = 100 / sprite.pixelsPerUnit;
                rt.anchorMax = rt.anchorMin;
                rt.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }
}
