/*
 * Resizes this object's RectTransform every frame, in the editor as well, to the text label's size
 * plus the padding on each axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LabelBackground : MonoBehaviour
{
    [SerializeField] private RectTransform _textLabel;
    [SerializeField] private Vector2 _paddings;
    
    
    [ExecuteInEditMode]
    private void Update()
    {
        var bgRT = (RectTransform)transform;
        bgRT.sizeDelta = new Vector2(_textLabel.sizeDelta.x + _paddings.x, _textLabel.sizeDelta.y + _paddings.y);
    }
}
