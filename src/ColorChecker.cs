/*
 * Judges each collision with a bullet by color. A mismatch ends the game, while a match scores a
 * point and sends the bullet back to its pool. Sound feedback follows the saved Sound setting.
 * After every collision, bullet or not, this object and its ancestors are told to reset their
 * target position and rotation.
 */
using UnityEngine;

public class ColorChecker : MonoBehaviour
{

    /// <summary>
    /// Compared by value with BulletBehaviour.m_Color. Both default to -1, so a bullet that was
    /// never colored counts as a match against a checker that was never set.
    /// </summary>
    public int m_Color = -1;


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<BulletBehaviour>() != null && collision.gameObject.GetComponent<BulletBehaviour>().m_Color != m_Color)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, and 0 equals OFF, so with no saved
            // setting the sound is stopped rather than played. Any value other than 0 or 1 does
            // neither.
            switch (PlayerPrefs.GetInt(g_Constants.SOUND_KEY))
            {
                case g_Constants.ON:
                    {
                        // The isPlaying check stops a sound that is already playing from
                        // restarting on a quick second hit.
                        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundWRONG.isPlaying.Equals(false))
                        {
                            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundWRONG.Play();
                        }
                        break;
                    }
                    
                case g_Constants.OFF:
                    {
                        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundWRONG.isPlaying.Equals(true))
                        {
                            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundWRONG.Stop();
                        }
                        break;
                    }
                    
            }
            g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(g_Constants.GAME_STATE_GAME_OVER);
        }

        else if (collision.gameObject.GetComponent<BulletBehaviour>() != null && collision.gameObject.GetComponent<BulletBehaviour>().m_Color == m_Color)
        {
            switch (PlayerPrefs.GetInt(g_Constants.SOUND_KEY))
            {
                case g_Constants.ON:
                    {
                        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundOK.isPlaying.Equals(false))
                        {
                            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundOK.Play();
                        }
                        break;
                    }

                case g_Constants.OFF:
                    {
                        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundOK.isPlaying.Equals(true))
                        {
                            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_SoundOK.Stop();
                        }
                        break;
                    }

            }

            // Only a matching bullet is returned to its pool here. A wrong-color bullet is left
            // where it is while the state switches to game over.
            g_SingletonMonoBehaviour<ObjectPool>.g_Instance.ReturnObjectToPool(collision.gameObject.GetComponent<BulletBehaviour>().GetPool());
            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score++;
        }
        // SendMessageUpwards calls the named method on this GameObject and then on each of its
        // ancestors.
        SendMessageUpwards("ResetTargetPosition");
        SendMessageUpwards("ResetRotation");
    }
}
