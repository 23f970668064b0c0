/*
 * Launches coin flights toward this object's position. It passes the colour, amount and start
 * point, plus its three serialized curves, to the PoolTemplates on the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using System;
using UnityEngine.UI;


namespace PrisaLin
{
    public class TrajectoryFly : MonoBehaviour
    {
        PoolTemplates pool;

        [SerializeField]
        AnimationCurve trajectory = new AnimationCurve();
        [SerializeField]
        AnimationCurve speed = new AnimationCurve();
        [SerializeField]
        AnimationCurve scale = new AnimationCurve();

        void Start()
        {
            pool = GetComponent<PoolTemplates>();
        }

        /// <summary>
        /// Needs Start to have run and a PoolTemplates component present, otherwise pool is null;
        /// the finish action runs when the coin arrives.
        /// </summary>
        public void Create(Color lblColor, double amount, Vector3 fromPosition, Action finish)
        {
            pool.StartMove(lblColor, amount, fromPosition, transform.position, trajectory, speed, scale, finish);
        }
    }
}
