// ICrewVisual: the sprite view of one crew member (missing project type; implemented by CrewVisual).
using UnityEngine;

public interface ICrewVisual
{
    Vector3 Position { get; }

    GameObject GameObject { get; }

    void Move(Vector3 position);

    void SetScale(Vector3 scale);

    void Show();

    void Hide();

    void ShowForward();

    void ShowBackward();
}
