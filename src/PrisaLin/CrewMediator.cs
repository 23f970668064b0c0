/*
 * Connects a crew member's logic to its on-screen character. It instantiates the prefab at a map
 * cell and walks it cell by cell along a path from the map's solver, keeping the sprite and the
 * horizontal flip in line with each step's direction. Movement and a random speech loop run as
 * coroutines through the injected ICoroutine, and their handles are kept so Remove can stop both
 * before destroying the GameObject. PositionIndex is the cell the character last reached and is
 * where every path search starts. CreateCrewVisual must run before any visual call, since the
 * visual, the spine controller and the talking component are null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;

namespace PrisaLin
{
    public class CrewMediator : INodeWalkable, ICrewMediator
    {
        /// <summary>
        /// Z coordinate given to the character when it spawns.
        /// </summary>
        private const float OFFSET = -3;
        private const float CELL_OFFSET = -10;
        /// <summary>
        /// Gap between phrases in whole seconds. The int Random.Range excludes its upper bound, so
        /// a gap lasts 5 to 19 seconds.
        /// </summary>
        private const int MIN_TIME_INTERVAL = 5;
        private const int MAX_TIME_INTERVAL = 20;
        
        private CrewDirection _currentDirection;

        private readonly IMap<ICrewMediator> _map;
        private readonly ICoroutine _coroutine;
        private readonly PathSolver<MyPathNode, INodeWalkable> _solver;
        private readonly IPathStrategy _pathStrategy;
        private readonly float _speed;

        private ISpineHeroController _spineHeroController;

        private ICrewVisual _crewVisual;
        private readonly int id;
        private readonly ITalkerTextsManager _talkerTextMngr;
        private TalkingObject _talking;

        public int PositionIndex {get;set;}

        /// <summary>
        /// Non-null while a walk is running. MoveToPoint will not start a second walk until this is
        /// cleared.
        /// </summary>
        private Coroutine _currentCoroutine;
        private Coroutine _talkCoroutine;

        public CrewMediator(IMap<ICrewMediator> map, ICoroutine coroutine, float speed, ITalkerTextsManager talkerTextMngr)
        {
            _map = map;
            _solver = _map.GetSolver();
            _pathStrategy = PathStrategy.Create(TypeOfPassStrategy.square_direction_4);
            _speed = speed;
            _coroutine = coroutine;
            _talkerTextMngr = talkerTextMngr;
        }

        private CrewMediator()
        {
        }

        #region ICrewMediator

        /// <summary>
        /// Stops both coroutines before destroying the object, so neither of them touches the
        /// visual afterwards.
        /// </summary>
        public void Remove()
        {
            if (_currentCoroutine != null)
            {
                _coroutine.StopCoroutine(_currentCoroutine);
                _currentCoroutine = null;
            }

            if (_talkCoroutine != null)
            {
                _coroutine.StopCoroutine(_talkCoroutine);
                _talkCoroutine = null;
            }
            
            UnityUtils.Destroy(_crewVisual.GameObject, false);
        }

        public void Show()
        {
            _crewVisual.Show();
        }

        public void Hide()
        {
            _crewVisual.Hide();
        }

        public void UpdateUpgrade(int improvement)
        {
            _spineHeroController.SetUpgrade(improvement);
        }

        /// <summary>
        /// Loads the prefab from Resources by name, parents it, gives it the parent's layer and
        /// places it at the spawn cell's visual position with z set to OFFSET.
        /// </summary>
        public void CreateCrewVisual(string namePrefab, Transform parent, int spawnIndex)
        {
            GameObject assetGO = (GameObject)Object.Instantiate(Resources.Load(namePrefab));
            assetGO.layer = parent.gameObject.layer;
              assetGO.transform.parent = parent;
            // Assigning transform.parent keeps the world scale, so the local scale is reset to one
            // afterwards.
            assetGO.transform.localScale = Vector3.one;
            Vector3 pos = _map.GetVisualPosition(spawnIndex);
            PositionIndex = spawnIndex;
            pos.z = OFFSET;
            assetGO.transform.localPosition = pos;
            
            _talking = assetGO.AddComponent<TalkingObject>();
            _talking.textsManager = _talkerTextMngr;
            _crewVisual = assetGO.GetComponent<ICrewVisual>();

            _spineHeroController = assetGO.GetComponent<ISpineHeroController>();
                       
            // Must come after _crewVisual is assigned, because the setter calls into the visual.
            CurrentDirection = CrewDirection.Bottom;
            
            _talkCoroutine = _coroutine.StartCoroutine(Talk());
        }
        #endregion
        #region Update speak

        /// <summary>
        /// Each cycle picks one of five phrase types at random (the int Random.Range gives 0 to 4)
        /// and then waits 5 to 19 seconds. WaitAndSay runs as its own coroutine, so the wait does
        /// not depend on how long a phrase takes.
        /// </summary>
        private IEnumerator Talk()
        {
            FraseType[] arr = { FraseType.COME_TO_WORK, FraseType.MEET_FRIEND1, FraseType.MEET_FRIEND2, FraseType.MEET_FRIEND3, FraseType.MEET_FRIEND4 };
            while (true)
            {
                int phrase = UnityEngine.Random.Range(0, arr.Length);
                // Unity's == null is true for a destroyed component, so the loop ends once the
                // visual is gone.
                if(_talking == null) yield break;
                _coroutine.StartCoroutine(_talking.WaitAndSay(1, arr[phrase], true));
                int time = UnityEngine.Random.Range(MIN_TIME_INTERVAL, MAX_TIME_INTERVAL);
                yield return new WaitForSeconds(time);
            }
        }
        
        #endregion

        public void SetAnimation(TypeOfAnimation animation)
        {
            _spineHeroController.SetAnimation(animation);
        }

        public void Move(Vector3 position)
        {
            _crewVisual.Move(position);
        }

        public void ShowForward()
        {
            _crewVisual.ShowForward();
        }

        public void ShowBackward()
        {
            _crewVisual.ShowBackward();
        }

        public void SetScale(Vector3 scale)
        {
            _crewVisual.SetScale(scale);
        }
        #region INodeWalkable

        /// <summary>
        /// The solver receives this object as the walker, and only empty tiles count as passable.
        /// </summary>
        public bool IsWalkable(TypeOfTile tile)
        {
            return tile == TypeOfTile.empty;
        }

        #endregion
        #region Movement

        /// <summary>
        /// When point is -1 or a walk is already running, the callback is invoked at once with no
        /// movement.
        /// </summary>
        public void MoveToPoint(int point, System.Action callBack)
        {
            if (point == -1 || _currentCoroutine != null)
            {
                callBack();
                return;
            }
            // The step check passed here is () => false, so the coroutine's early-exit branch is
            // not taken for these walks.
            _currentCoroutine = _coroutine.StartCoroutine(MoveToPointCoroutine(point, () => false, callBack));
        }

        private IEnumerator MoveToPointCoroutine(int targetIndex, System.Func<bool> checkStep, System.Action callbackDone)
        {
            // Node 0 is treated as the current cell, so walking starts at node 1. A null path or a
            // one-node path moves nothing but still calls back.
            List<MyPathNode> listNodes = _solver.SearchEx(PositionIndex, targetIndex, this, _pathStrategy);            

            if (listNodes != null && listNodes.Count > 1)
            { 
                for (int i = 1, sz = listNodes.Count; i < sz; i++)
                {
                    if (checkStep())
                    {
                        yield return null;
                        callbackDone();
                        yield break;
                    }

                    MyPathNode node = listNodes[i];
                    
                     // Facing is set once per cell step, before that step is interpolated.
                     CurrentDirection = _map.GetDirection(PositionIndex, node.Index);
                    
                    // time grows by deltaTime × _speed per frame, so one cell takes about 1/_speed
                    // seconds; for example, _speed 2 gives 0.5 s per cell. Clamp01 makes the final
                    // frame land exactly on the node.
                    float time = 0;
                    bool isMove = true;
                    Vector3 currPos = _crewVisual.Position;
                    // When _speed is zero or negative no interpolation runs, and PositionIndex
                    // jumps from node to node while the visual stays still.
                    while (isMove && _speed > 0)
                    {                        
                        time += Time.deltaTime * _speed;                       
                        float tC = Mathf.Clamp01(time);
                        Vector3 target = Vector3.Lerp(currPos, node.VisualPosition, tC); ;
                        Vector3 newPos = HelpersUtils.TwoDToIso(new Vector2(node.X, node.Y));                                                
                        // Z comes from the negated isometric y of the destination cell and holds
                        // for the whole step instead of being interpolated.
                        target.z = -newPos.y;
                        Move(target);

                        if (tC == 1)
                        {
                            isMove = false;
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                    // PositionIndex changes only after the visual reaches the cell.
                    PositionIndex = node.Index;
                }
            }
            // Cleared before the callback, so the callback can start the next walk.
            _currentCoroutine = null;
            callbackDone();
        }

        #endregion

        /// <summary>
        /// Two sprites cover four directions by mirroring. Bottom uses the forward sprite with x
        /// scale -1, Left uses forward unflipped, Right uses backward unflipped, and Top uses
        /// backward with x scale -1.
        /// </summary>
        private CrewDirection CurrentDirection
        {
            get { return _currentDirection; }
            set
            {
                _currentDirection = value;
                switch (_currentDirection)
                {
                    case CrewDirection.Bottom:
                        _crewVisual.ShowForward();
                        _crewVisual.SetScale(new Vector3(-1, 1, 1));
                        break;
                    case CrewDirection.Left:
                        _crewVisual.ShowForward();
                        _crewVisual.SetScale(new Vector3(1, 1, 1));
                        break;
                    case CrewDirection.Right:
                        _crewVisual.ShowBackward();
                        _crewVisual.SetScale(new Vector3(1, 1, 1));
                        break;
                    case CrewDirection.Top:
                        _crewVisual.ShowBackward();
                        _crewVisual.SetScale(new Vector3(-1, 1, 1));
                        break;
                }
            }
        }        
    }
}
