using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Hands a click on its panel to onClick, which the scene wires. While disabled it hands on
/// nothing.
/// </summary>
public class PointerEventsController : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled)
        {
            onClick.Invoke();
        }
    }
}
