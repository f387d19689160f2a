/*
 * Plays a timed knockout on m_GO. Boooooom plays a hit sound and clones m_Effect, then schedules a
 * scale-up at 0.7 s, a move back at 0.8 s and an Exploder shatter at 1 s. DoScale activates the
 * clone that DoPunchEffect made, so it relies on Boooooom having run first.
 */
using UnityEngine;


public class CSExploderObjects : MonoBehaviour
{

	public static CSExploderObjects s_instance;
		
	public Exploder.ExploderObject ExploderObjectInstance;
	public GameObject m_GO;
	public GameObject m_Effect;
	GameObject Die_Effect;

      void Awake()
      {
            s_instance = this;
      }
      public void Boooooom()
	{
		CSAudioManager.m_AudioManager.PlaySound(true, (int)SoundDB.SOUND_DYNAMIC.Hit, false);

		DoPunchEffect();

		Invoke("DoScale", 0.7f);
		Invoke("DoMoveBack", 0.8f);
		Invoke("DoExploader", 1);
	}

	void DoScale()
	{
		CSAudioManager.m_AudioManager.PlaySound(true, (int)SoundDB.SOUND_DYNAMIC.Explod, false);
		// Both tweens last 0.1 s and push m_GO to x -90 at a larger scale, keeping the negative X
		// and Z scale signs.
		TweenPosition.Begin(m_GO, 0.1f, new Vector3(-90, -690, 0));
		TweenScale.Begin(m_GO, 0.1f, new Vector3(-12, 16.8f, -19.2f));
		Die_Effect.SetActive(true);
	}

	/// <summary>
	/// Returns m_GO to x -45 and scale (-10, 14, -16), 0.1 s after the pop from DoScale.
	/// </summary>
	void DoMoveBack()
	{
		TweenPosition.Begin(m_GO, 0.1f, new Vector3(-45, -690, 0));
		TweenScale.Begin(m_GO, 0.1f, new Vector3(-10, 14, -16));
	}
	void DoExploader()
	{
		Exploder.ExploderUtils.SetActive(ExploderObjectInstance.gameObject, true);
		ExploderObjectInstance.transform.position = Exploder.ExploderUtils.GetCentroid(m_GO);
		ExploderObjectInstance.Radius = 1.0f;
		ExploderObjectInstance.Explode(OnExplosionPlayer);
	}


	void DoPunchEffect()
	{
		// The clone takes the template's parent and local transform, so it appears exactly where
		// m_Effect sits.
		GameObject Clone = (GameObject)Instantiate(m_Effect);
		Clone.transform.parent = m_Effect.transform.parent;
		Clone.transform.localPosition = m_Effect.transform.localPosition;
		Clone.transform.localScale = m_Effect.transform.localScale;
		Clone.transform.localRotation = m_Effect.transform.localRotation;

		Die_Effect = Clone;
	}

	private void OnExplosionPlayer(float time, Exploder.ExploderObject.ExplosionState state)
	{
	}

}
