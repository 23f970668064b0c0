/*
 * Scrolls a transform diagonally down and to the left each frame, at a speed driven by the ship
 * engine, and wraps it back to a start x once it passes an end x.
 */
using UnityEngine;

namespace PrisaLin
{
    [DisallowMultipleComponent]
    public class ObjectMover : MonoBehaviour
    {
        private const float SPEED_COEFF = 10;

        private IShipEngine _shipEngine;
        private float _speedCoeff;
        private float _from;
        private float _to;

        private float _shipSpeed = 2f;

        public void Init(IShipEngine shipEngine, float speedCoeff, float xFrom, float xTo)
        {
            _from = xFrom;
            _to = xTo;
            _shipEngine = shipEngine;
            _speedCoeff = speedCoeff;
            _shipEngine.SpeedChanged += OnShipSpeedChanged;
        }

        private void OnShipSpeedChanged(object sender, EventArgsGeneric<float, ShipSpeedIntervalData> e)
        {
            // Engine speed is scaled by 10, and the default of 2 applies until the first event.
            // Example: speed 0.3 gives 3.
            _shipSpeed = e.SomeFirstObject*SPEED_COEFF;
        }

        private void Update()
        {
            // With _shipSpeed 3, _speedCoeff 0.5 and a 0.02 s frame, delta is 0.03, so x drops by
            // 0.03 and y by 0.012.
            var delta = Time.deltaTime*_shipSpeed*_speedCoeff;
            Vector3 newPos = transform.position;

            newPos.x -= delta;
            newPos.y -= delta*0.4f;

            transform.position = newPos;

            // The check uses local x while the move uses world position. On wrapping, local y and
            // z are reset to 0 as well.
            if (transform.localPosition.x < _to)
            {
                transform.localPosition = new Vector3(_from, 0, 0);
            }
        }

        private void OnDestroy()
        {
            if (_shipEngine != null)
            {
                // Unsubscribing keeps the engine from calling into a destroyed component.
                _shipEngine.SpeedChanged -= OnShipSpeedChanged;
            }
        }
    }
}
