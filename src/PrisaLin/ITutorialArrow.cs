/*
 * Tutorial arrow contract: shown or hidden, given text, a target object or name, a rotation angle
 * and offsets, plus update and reinitialization.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface ITutorialArrow
    {
        void ShowArrow(bool isShow);
        void Hide();
        void SetText(string text);
        void SetTarget(GameObject target);
        void RotateArrow(float angleGrad);
        void SetOffset(Vector3 offsetAll, Vector3 offsetMessage);
        void SetTargetName(string name);
        void Update();
        void ReInit();
    }
}
