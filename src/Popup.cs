/*
 * Attachable Unity component; its Start and Update callbacks contain no statements.
 */
using UnityEngine;
using PrisaLin;

public class Popup : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
