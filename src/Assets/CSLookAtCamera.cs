/*
 * Stores itself as the static instance on Awake and does nothing else.
 */
using UnityEngine;


public class CSLookAtCamera : MonoBehaviour
{
	public static CSLookAtCamera s_instance;

	private void Awake()
	{
		s_instance = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
