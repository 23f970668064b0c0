/*
 * Moves an object along grid points, one segment at a time, giving the world-space step for each
 * frame.
 */
using UnityEngine;

namespace PrisaLin
{
    public class MovingPath
    {
        public float speed;

        private Vector3[] _points;
        private int _idx;

        public MovingPath(Vector3[] points, float speed)
        {
            this.speed = speed;
            _points = points;
            _idx = 0;
        }

        public Vector3 GetTargetPosition()
        {
            return _points[_points.Length - 1];
        }

        public bool UpdateMovement(float deltaTime, Vector3 currentPosition, out Vector3 delta)
        {
            Vector3 start = GridUtils.Instance.GridPosToWorldPos(_points[_idx]);
            Vector3 end = GridUtils.Instance.GridPosToWorldPos(_points[_idx + 1]);
            delta = (end - start).normalized * speed * deltaTime;

            Vector3 deltaPosition = (currentPosition + delta) - start;
            Vector3 deltaGlobal = end - start;
            // When the step would reach or pass the segment end, delta is clipped to land on it:
            // start x 0, end x 2, current x 1.5 and step 1 give 2.5 ≥ 2, so delta becomes 0.5.
            if (deltaPosition.sqrMagnitude >= deltaGlobal.sqrMagnitude)
            {
                delta = end - currentPosition;
                if (_idx < _points.Length - 2)
                {
                    _idx++;
                }
                else
                {
                    // After the final segment ends it returns false.
                    return false;
                }
            }
            return true;
        }
    }
}
