/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using Zenject;

public class BossCombatTime : MonoBehaviour
{
}
