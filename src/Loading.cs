/*
 * Drives the loading screen: Start caches the progress bar's transform, begins loading the Horsez
 * scene asynchronously and forces a garbage collection, while Update slides the bar along x by
 * elapsed time alone and loops it back.
 */
using System;

using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
	public AsyncOperation m_async_load_operation;
	
	public GameObject m_loading_progress;
	
	private Transform m_loading_progress_transform;
	
	public float LOADING_PROGRESS_SPEED = 0.2f;
	public float RESET_POSITION_X = 0f;
	public float END_POSITION_X = 1f;
	
	public virtual void Start()
	{
		UIHelperFunctions.turn_of_auto_orientation();
		
		m_loading_progress_transform = m_loading_progress.transform;
		
		m_async_load_operation = Application.LoadLevelAsync ("Horsez");
		
		GC.Collect();
	}
	
	public virtual void Update()
	{
		if ( m_loading_progress_transform)
		{
			// move the progress bar by this amount
			Vector3 position = m_loading_progress_transform.position;
			// With the default values the bar moves 0.2 units per second, so it covers 0 to 1 in
			// five seconds before wrapping back.
			position.x += Time.deltaTime * LOADING_PROGRESS_SPEED;
			m_loading_progress_transform.position = position;
		
			// clamp our x pos so we loop back
			if (m_loading_progress_transform.position.x >= END_POSITION_X)
			{
				position = m_loading_progress_transform.position;
				position.x = RESET_POSITION_X;
				m_loading_progress_transform.position = position;
			}
		}
	}
}
