/*
 * Reuses a fixed set of bullet GameObjects instead of creating one per shot. Init must run first:
 * it reads the bullet prefab from ReferenceManager and builds g_DefaultBulletPoolCount inactive
 * bullets parented under this object. RequestFromPool takes an entry still in g_BulletPool, or
 * builds one when none is left. It activates the bullet, places it at a fire position chosen by
 * difficulty, aims it at a ReferenceManager target and moves the entry into
 * ReferenceManager.m_BulletsInUse. ReturnObjectToPool reverses that move, so an entry sits in
 * g_BulletPool only while it is not handed out, and the ReferenceManager targets must exist before
 * any request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    #region Containers
    /// <summary>
    /// Free bullets only; RequestFromPool removes an entry when it hands it out and
    /// ReturnObjectToPool adds it back, so the list shrinks and grows during play.
    /// </summary>
    public List<PooledBullets> g_BulletPool = new List<PooledBullets>();
    #endregion

    #region Variables
    /// <summary>
    /// Number of bullets Init builds up front; RequestFromPool creates more on demand, so this is a
    /// starting size rather than a limit.
    /// </summary>
    public int g_DefaultBulletPoolCount = 10;
    /// <summary>
    /// Prefab copied for every bullet, read from ReferenceManager in Init; a request made before
    /// Init has no prefab to instantiate.
    /// </summary>
    GameObject m_BulletArchetype;
    #endregion

    #region Public Functions
    public void Init()
    {
        m_BulletArchetype = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletArchetype;

        // This only logs, and execution continues into the loop either way.
        if (m_BulletArchetype == null)
        {
            Debug.LogError("ASSIGN THE BULLET PREFAB");
        }
        
        

        for(int i = 0; i < g_DefaultBulletPoolCount; i++)
        {
            GameObject bullet = (GameObject)Instantiate(m_BulletArchetype, Vector3.zero, Quaternion.identity);
            // With worldPositionStays false the bullet keeps its local values, so it sits at this
            // object's origin.
            bullet.transform.SetParent(this.transform, false);
            bullet.SetActive(false);
            PooledBullets pooled_bullet = new PooledBullets();
            pooled_bullet.m_Bullet = bullet;
            // The bullet's BulletBehaviour receives its own PooledBullets entry, the same kind of
            // object ReturnObjectToPool takes back.
            pooled_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetPool(pooled_bullet);
            pooled_bullet.m_Bullet.GetComponent<BulletBehaviour>().InitBullet(false);
            pooled_bullet.m_InUse = false;
            g_BulletPool.Add(pooled_bullet);
            
            transform.position = new Vector2(1000, 1000);   // Used to try and Highlight bullet lag
        }
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// insane is only passed on to InitBullet; the target depends on the game difficulty and, in
    /// VERY_HARD, on the chosen fire position.
    /// </summary>
    public void RequestFromPool(bool insane = false)
    {
        // List.Find returns null when no remaining entry matches, including when the pool list is
        // empty.
        PooledBullets request_bullet = g_BulletPool.Find(obj => obj.m_InUse == false);
        // The fallback entry is not parented or added to g_BulletPool here; it joins the free list
        // only when ReturnObjectToPool receives it.
        if(object.ReferenceEquals(request_bullet, null))
        {
            request_bullet = new PooledBullets();
            GameObject bullet = (GameObject)Instantiate(m_BulletArchetype, Vector3.zero, Quaternion.identity);
            request_bullet.m_Bullet = bullet;
            request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetPool(request_bullet);


        }

        // Catches an entry whose GameObject was destroyed: Unity's == reports destroyed objects as
        // null, so the entry gets a fresh bullet instead of failing on SetActive.
        if (request_bullet.m_Bullet == null)
        {
            GameObject bullet = (GameObject)Instantiate(m_BulletArchetype, Vector3.zero, Quaternion.identity);
            request_bullet.m_Bullet = bullet;
            request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetPool(request_bullet);
            request_bullet.m_Bullet.GetComponent<BulletBehaviour>().InitBullet(insane);
        }

        request_bullet.m_Bullet.SetActive(true);

        // This runs for every request after activation, so recycled bullets are re-initialised for
        // the requested insane flag, not only new ones.
        request_bullet.m_Bullet.GetComponent<BulletBehaviour>().InitBullet(insane);


        // Detaching from the pool keeps later movement of this object from dragging the fired
        // bullet along.
        request_bullet.m_Bullet.transform.SetParent(null);

        // GetDifficulty returns an int, hence the cast on each case label; a value with no case
        // leaves the bullet's position and target unchanged.
        switch (g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty())
        {
            case (int)GameDifficulty.VERY_EASY:
            case (int)GameDifficulty.EASY:
                {
                    request_bullet.m_Bullet.transform.position = g_Constants.FIRE_POSITION_VERY_EASY_EASY;
                    request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetTarget(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.GetComponent<Target>());
                    break;
                }
            case (int)GameDifficulty.NORMAL:
                {
                    // Random.Range with int arguments excludes the upper bound, so a list of 3
                    // positions gives index 0, 1 or 2.
                    request_bullet.m_Bullet.transform.position = g_Constants.FIRE_POSITIONS_NORMAL[UnityEngine.Random.Range(0, g_Constants.FIRE_POSITIONS_NORMAL.Count)];
                    request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetTarget(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.GetComponent<Target>());

                    break;
                }
            case (int)GameDifficulty.HARD:
                {
                    request_bullet.m_Bullet.transform.position = g_Constants.FIRE_POSITIONS_HARD[UnityEngine.Random.Range(0, g_Constants.FIRE_POSITIONS_HARD.Count)];
                    request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetTarget(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.GetComponent<Target>());

                    break;
                }
            case (int)GameDifficulty.VERY_HARD:
                {
                    int fire_position_index = UnityEngine.Random.Range(0, g_Constants.FIRE_POSITIONS_VERY_HARD.Count);
                    request_bullet.m_Bullet.transform.position = g_Constants.FIRE_POSITIONS_VERY_HARD[fire_position_index];


                    // The fire position index also picks the target: index 0 aims at
                    // m_CurrentTarget and index 1 at m_InsaneTarget, which pairs the first two
                    // FIRE_POSITIONS_VERY_HARD entries with those targets.
                    switch (fire_position_index)
                    {
                        case 0:
                            request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetTarget(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.GetComponent<Target>());
                            break;
                        case 1:
                            request_bullet.m_Bullet.GetComponent<BulletBehaviour>().SetTarget(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.GetComponent<Target>());
                            break;
                    }

                    break;
                }
        }



        // Taking the entry out of the free list is what stops the next Find from handing out the
        // same bullet again.
        if (g_BulletPool.Contains(request_bullet))
        {
            g_BulletPool.Remove(request_bullet);
        }

        

        // The Contains check keeps m_BulletsInUse free of duplicate entries.
        if (!g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse.Contains(request_bullet))
        {
            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse.Add(request_bullet);
        }
    }

    /// <summary>
    /// Undoes RequestFromPool: it hides the bullet, parks it at this object's origin and moves its
    /// entry back to the free list, and a second call for the same entry adds it only once.
    /// </summary>
    public void ReturnObjectToPool(PooledBullets bullet)
    {
        bullet.m_InUse = false;
        bullet.m_Bullet.SetActive(false);
        bullet.m_Bullet.transform.SetParent(this.gameObject.transform, false);
        bullet.m_Bullet.transform.localPosition = Vector2.zero;

        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse.Contains(bullet))
        {
            g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse.Remove(bullet);
        }



        if (!g_BulletPool.Contains(bullet))
        {
            g_BulletPool.Add(bullet);
        }
    }
    #endregion
}
