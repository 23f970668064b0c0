/*
 * Unity component that places a crew character in its parent's local space and switches between a
 * forward-facing and a backward-facing child sprite, exposing this through ICrewVisual so callers
 * do not work with the GameObject directly.
 */
using UnityEngine;

public class CrewVisual : MonoBehaviour, ICrewVisual
{
    [SerializeField]
    private Transform _forwardSprite;
    [SerializeField]
    private Transform _backwardSprite;

    public void Move(Vector3 position)
    {
        // Unity's bool conversion is false once the component is destroyed, so a move that arrives
        // after destruction is ignored instead of throwing.
        if (this)
            transform.localPosition = position;
    }

    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
    }

    public Vector3 Position
    {
        get { return transform.localPosition; }
    }

    public GameObject GameObject
    {
        get { return gameObject; }
    }

    public void ShowBackward()
    {
        _backwardSprite.gameObject.SetActive(true);
        _forwardSprite.gameObject.SetActive(false);
    }

    public void ShowForward()
    {
        _forwardSprite.gameObject.SetActive(true);
        _backwardSprite.gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
