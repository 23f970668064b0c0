/*
 * Builds a batch of items on the sibling SpaceMesh and saves or restores it as nested
 * dictionaries. SetDependencies stores the ship engine and generates a random batch through
 * CreateMesh, which asks SpaceMesh for the items and lays them along a right-to-left path with
 * Distribute or DistributePlanet. Load instead rebuilds the batch from saved data, then adds a
 * SpaceRotation and, in play mode, an ObjectMover when the saved speeds are nonzero. asteroidMesh
 * is fetched on demand in several places so the methods also work before Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;


namespace PrisaLin
{
    [RequireComponent(typeof(SpaceMesh))]
    public class StaticSpaceManager : MonoBehaviour
    {
        private IShipEngine _shipEngine; 
        private SpaceMesh asteroidMesh;

        /// <summary>
        /// Starts empty, so Save on a manager that never built a batch writes an empty data array.
        /// </summary>
        private SpaceMeshData[] data = new SpaceMeshData[]{};

        [SerializeField] private Texture2D randomDistributeMask;
        /// <summary>
        /// The item count comes from Random.Range(MinCount, MaxCount); the int overload excludes
        /// the maximum, so the defaults give 10 to 99 items.
        /// </summary>
        [SerializeField] private int MinCount = 10;
        [SerializeField] private int MaxCount = 100;

        /// <summary>
        /// Bounds for the uniform item scale, drawn as a float with both ends included.
        /// </summary>
        [SerializeField] private float MinSize = 10;
        [SerializeField] private float MaxSize = 100;

        /// <summary>
        /// A nonzero moveCoeff makes Load attach an ObjectMover, and StarSystemManager keeps only
        /// managers where it is nonzero.
        /// </summary>
        [SerializeField] public float moveCoeff;
        /// <summary>
        /// Copied into SpaceRotation.speed, which turns the object this many degrees per second
        /// about z.
        /// </summary>
        [SerializeField] public float rotateSpeed;

        private bool isStarted;

        public void SetDependencies(IShipEngine shipEngine)
        {
            _shipEngine = shipEngine;
            CreateMesh();
        }

        public void Save(Dictionary<string, object> dicData)
        {
            // Dictionary.Add throws ArgumentException on an existing key, so dicData must not
            // already hold any of these keys.
            dicData.Add("goName", gameObject.name);
            dicData.Add("layer", LayerMask.LayerToName(gameObject.layer));
            dicData.Add("rotateSpeed", rotateSpeed);
            dicData.Add("moveCoeff", moveCoeff);
            dicData.Add("MinCount", MinCount);
            dicData.Add("MaxCount", MaxCount);
            dicData.Add("MinSize", MinSize);
            dicData.Add("MaxSize", MaxSize);
            // Vectors and the quaternion are stored as object arrays of raw components, x, y, z
            // and then w, in the order Load reads them back.
            dicData.Add("position", new List<object>() { transform.localPosition.x, transform.localPosition.y, transform.localPosition.z }.ToArray());
            dicData.Add("rotation", new List<object>()
            {
                transform.localRotation.x,
                transform.localRotation.y,
                transform.localRotation.z,
                transform.localRotation.w
            }.ToArray());
            if (randomDistributeMask != null)
            {
                dicData.Add("randomDistributeMask", randomDistributeMask.name);
            }

            List<object> lstData = new List<object>();
            for (int i = 0; i < data.Length; ++i)
            {
                var itemData = new Dictionary<string, object>();
                    data[i].Save(itemData);
                lstData.Add(itemData);
            }
            dicData.Add("data", lstData.ToArray());

            // Save can run before Awake, so the SpaceMesh is fetched here when still missing.
            if (asteroidMesh == null)
            {
                asteroidMesh = GetComponent<SpaceMesh>();
            }

            var dicAsteroidMesh = new Dictionary<string, object>();
            asteroidMesh.Save(dicAsteroidMesh);

            dicData.Add("asteroidMesh", dicAsteroidMesh);
        }

        public void Load(Dictionary<string, object> dicData)
        {
            // The layer is stored by name and resolved with NameToLayer; an empty or missing name
            // keeps the current layer.
            var layer = ParseUtils.Parse<string>("layer", dicData, string.Empty);
            if (!string.IsNullOrEmpty(layer))
            {
                gameObject.layer = LayerMask.NameToLayer(layer);
            }
            gameObject.name = ParseUtils.Parse<string>("goName", dicData, gameObject.name);

            // Counts and sizes fall back to their current values when a key is missing, whereas
            // rotateSpeed and moveCoeff below fall back to 0.
            MinCount = ParseUtils.Parse<int>("MinCount", dicData, MinCount);
            MaxCount = ParseUtils.Parse<int>("MaxCount", dicData, MaxCount);

            MinSize = ParseUtils.Parse<float>("MinSize", dicData, MinSize);
            MaxSize = ParseUtils.Parse<float>("MaxSize", dicData, MaxSize);

            var list = ParseUtils.ParseList<object>("position", dicData, new List<object>());
            // position needs at least three numbers and rotation four; Convert.ToSingle accepts
            // any boxed numeric type.
            transform.localPosition = new Vector3(System.Convert.ToSingle(list[0]), System.Convert.ToSingle(list[1]), System.Convert.ToSingle(list[2]));

            var rotaton = ParseUtils.ParseList<object>("rotation", dicData, new List<object>());
            transform.localRotation = new Quaternion(System.Convert.ToSingle(rotaton[0]),
                                                     System.Convert.ToSingle(rotaton[1]),
                                                     System.Convert.ToSingle(rotaton[2]),
                                                     System.Convert.ToSingle(rotaton[3]));

            rotateSpeed = ParseUtils.Parse<float>("rotateSpeed", dicData, 0.0f);
            moveCoeff = ParseUtils.Parse<float>("moveCoeff", dicData, 0.0f);

            var maskName = ParseUtils.Parse<string>("randomDistributeMask", dicData, string.Empty);
            var lstData = ParseUtils.ParseList<object>("data", dicData, new List<object>());
            var list2 = new List<SpaceMeshData>();

            if (asteroidMesh == null)
            {
                asteroidMesh = GetComponent<SpaceMesh>();
            }
            
            for (int i = 0; i < lstData.Count; ++i)
            {
                // Each element must be a Dictionary<string, object>, or the cast throws
                // InvalidCastException.
                var itemData = (Dictionary<string, object>)lstData[i];

                var meshData = new SpaceMeshData();
                meshData.Load(itemData);
                list2.Add(meshData);
            }
            data = list2.ToArray();

            // SpaceMesh settings load before Create(data), which receives the restored items and
            // returns the array used from here on.
            var dicAsteroidMesh = ParseUtils.Parse<Dictionary<string, object>>("asteroidMesh", dicData, new Dictionary<string, object>());
            asteroidMesh.Load(dicAsteroidMesh);

            data = asteroidMesh.Create(data);
            var uvs = new List<Vector2>();
            var vs = new List<Vector3>();
           
            // Update with zero extra speed places each item at Lerp(StartPos, EndPos, delta),
            // after one frame of its own Speed, and appends its vertices, so vs holds every item's
            // vertices in item order.
            for (int i = 0; i < data.Length; ++i) {
                data[i].Update(vs, uvs, 0);
            }

            asteroidMesh.UpdateGeometry(vs, uvs);

            if (rotateSpeed != 0.0f)
            {
                // AddComponent attaches a new SpaceRotation on every Load whose rotateSpeed is
                // nonzero.
                var sr = gameObject.AddComponent<SpaceRotation>();
                sr.speed = rotateSpeed;
            }
            // Only in play mode. An existing ObjectMover is reused and set up with the engine from
            // SetDependencies, half the screen width and minus the full width, e.g. 540 and -1080
            // on a 1080-pixel screen.
            if (Application.isPlaying && moveCoeff != 0)
            {
                var mover = gameObject.GetComponent<ObjectMover>();
                if (mover == null)
                {
                    mover = gameObject.AddComponent<ObjectMover>();
                }
                mover.Init(_shipEngine, moveCoeff, Screen.width * 0.5f, -Screen.width);
            }
        }

        [ExecuteInEditMode]
        void Awake()
        {
            asteroidMesh = GetComponent<SpaceMesh>();
        }

        public void Initialize() 
        {
            // Unity's bool conversion skips Init when the SpaceMesh is missing or destroyed.
            if(asteroidMesh)
                asteroidMesh.Init();
        }

        public void UpdateManager()
        {
            // Fetches the SpaceMesh again and generates a new random batch with the atlas rebuilt.
            Awake();
            CreateMesh(true);
        }

        public void GameRandom()
        {
           
            Start();
        }

        void Start()
        {
            isStarted = true;
        }

        private void CreateMesh(bool recreateAtlas = false) 
        {
            // Drawn before the mesh lookup; e.g. MinCount 10 and MaxCount 100 give 10 to 99.
            int count = Random.Range(MinCount, MaxCount);

            if (asteroidMesh == null)
            {
                Awake();
            }
            data = asteroidMesh.Create(count, recreateAtlas);

            // An empty or null result skips layout, leaving the previous vertex buffer as it was.
            if (data == null || data.Length == 0)
            {
                return;
            }

            // IsPlanet picks the sparse, ordered planet layout over the scattered asteroid layout.
            if (asteroidMesh.IsPlanet)
            {
                DistributePlanet();
            }
            else
            {
                Distribute();
            }
        }

        /// <summary>
        /// Array copy of the vertex list from the last layout, replaced by each Distribute or
        /// DistributePlanet.
        /// </summary>
        private Vector3[] bufferVertex = new Vector3[] { };

        private void DistributePlanet() {

            var vs = new List<Vector3>();
            var uvs = new List<Vector2>();
            // Items travel along -x; orto is Cross(up, -right), which is +z, so planets are
            // jittered in y and depth.
            var dir = -Vector3.right;
            var orto = Vector3.Cross(Vector3.up, dir).normalized;
            // The path spans two screen widths around the origin: for 1080 pixels, start x is 1080
            // and end x is -1080.
            var maxDist = 2 * Screen.width;
            float delta = 0;

            for (int i = 0; i < data.Length; ++i)
            {
                // The int Random.Range gives offsets of -50 to 49 on each axis.
                var start = new Vector3(maxDist / 2f, 0, 0) + Vector3.up * Random.Range(-50, 50) + orto * Random.Range(-50, 50);
                var end = start + dir * maxDist;
                // delta grows by 1/N plus up to 0.2 per item, so planets are spread in order along
                // the path; with 4 items the first sits at 0.25 to 0.45. Lerp clamps values past 1
                // to the end point.
                delta += 1f / data.Length + Random.Range(0, 0.2f);
                var pos = Vector3.Lerp(start, end, delta);
                var scale = Vector3.one * Random.Range(MinSize, MaxSize);
                var rot = Quaternion.identity;

                data[i].Init(pos, scale, rot, start, end);
                // The int range gives 5 to 9, so Speed is 0.00005 to 0.00009 of the path per
                // second.
                data[i].Speed = Random.Range(5, 10) / 100000f;
                data[i].StartPos = start;
                data[i].EndPos = end;
                data[i].delta = delta;
                data[i].UpdateVertices(pos, scale, rot, vs);
            }

            asteroidMesh.UpdateGeometry(vs, uvs);
            bufferVertex = vs.ToArray();
        }

        private void Distribute() {

            var vs = new List<Vector3>();
            var uvs = new List<Vector2>();
            var dir = -Vector3.right;
            // orto is the normalized (-1, 1, 0) diagonal, so asteroids get a small y jitter plus
            // -30 to 29 along that diagonal.
            var orto = (Vector3.up + dir).normalized;
            // The path is 0.4 screen widths: for 1000 pixels it runs from x 200 to x -200.
            var maxDist = Screen.width * 0.4f;

            for (int i = 0; i < data.Length; ++i)
            {
                var start = new Vector3(maxDist / 2f, 0, 0) + Vector3.up * 
                    Random.Range(-5, 5) + orto * Random.Range(-30, 30);
                var end = start + dir * maxDist;
                // t is uniform in 0 to 1, so asteroids start scattered anywhere along the path.
                var t = Random.Range(0f, 1000f) / 1000f;
                var pos = Vector3.Lerp(start, end, t);
                var scale = Vector3.one * Random.Range(MinSize, MaxSize);
                var rot = Quaternion.identity;

                data[i].Init(pos, scale, rot, start, end);
                // Speed is 0.0001 to 0.00019 per second, about twice the planet range.
                data[i].Speed = Random.Range(10, 20) / 100000f;
                data[i].StartPos = start;
                data[i].EndPos = end;
                data[i].delta = t;
                data[i].UpdateVertices(pos, scale, rot, vs);
            }

            asteroidMesh.UpdateGeometry(vs, uvs);
            bufferVertex = vs.ToArray();
        }
    }


    /// <summary>
    /// Holds an atlas that is assigned from outside and read by StarSystemManager.
    /// </summary>
    public class SpaceAtlasHolder : ISpaceAtlasHolder
    {
        public SpaceAtlasHolder(Common.IResourcesManager resourcesManager) {}

        public IGXAtlas atlas { get; set; }
    }
}
