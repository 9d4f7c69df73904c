/*
 * Drives one pooled bullet. It holds the pool it came from and the target it flies at, picks a
 * random color index when initialized, and steps toward the target on each MoveBullet call.
 * InitBullet reads the level from GameStateMachine's difficulty, or from ReferenceManager's
 * insane-mode phase when insane is true. It applies the chosen index both to the SpriteRenderer,
 * through the main camera's SimpleColorPicker, and to m_Color, so what the player sees matches
 * what ColorChecker tests. SetTarget must come before MoveBullet, because MoveBullet reads the
 * target's transform on every call.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    /// <summary>
    /// World units per second. InitBullet resets it to g_Constants.BULLET_SPEED each time, so a
    /// change made while the bullet was in use does not carry over to its next reuse.
    /// </summary>
    public float m_Speed;

    /// <summary>
    /// The bullet's own pool, passed to ObjectPool.ReturnObjectToPool by ColorChecker when the
    /// colors match.
    /// </summary>
    private PooledBullets m_Pool;
    private Target m_Target;
    /// <summary>
    /// Index into SimpleColorPicker.m_Colors that ColorChecker compares. It starts at -1, and
    /// InitBullet never resets it, so a level value outside 0 to 4 leaves whatever color the bullet
    /// held before.
    /// </summary>
    public int m_Color = -1;

    protected BulletBehaviour()
    {
    }

    public void SetPool(PooledBullets pool)
    {
        m_Pool = pool;
    }

    public PooledBullets GetPool()
    {
        return m_Pool;
    }

    public void SetTarget(Target target)
    {
        m_Target = target;
    }

    public void InitBullet(bool insane = false)
    {
        print("INIT BULLET" + gameObject.name + gameObject.GetInstanceID());
        int randColor = -1;
        m_Speed = g_Constants.BULLET_SPEED;

        // Both branches map the same five difficulty constants to color lists. The flag only
        // changes which object supplies the level.
        if (insane.Equals(false))
        {
            switch (g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty())
            {
                case g_Constants.GAME_DIFFICULTY_VERY_EASY:
                    // Random.Range with int bounds excludes the maximum. For this two-entry list,
                    // Random.Range(0, 2) gives position 0 or 1, and therefore color index 0 or 1.
                    randColor = g_Constants.VERY_EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.VERY_EASY_MODE_BULLET_COLORS.Count)];
                    GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                    m_Color = randColor;
                    break;
                case g_Constants.GAME_DIFFICULTY_EASY:
                    randColor = g_Constants.EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.EASY_MODE_BULLET_COLORS.Count)];
                    GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                    m_Color = randColor;
                    break;
                case g_Constants.GAME_DIFFICULTY_NORMAL:
                    // Example: this list holds 0 to 3 and Random.Range(0, 4) picks one of them, so
                    // m_Colors needs an entry at every index the list contains.
                    randColor = g_Constants.NORMAL_MODE_BULLET_COLORS[Random.Range(0, g_Constants.NORMAL_MODE_BULLET_COLORS.Count)];
                    GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                    m_Color = randColor;
                    break;
                case g_Constants.GAME_DIFFICULTY_HARD:
                    randColor = g_Constants.HARD_MODE_BULLET_COLORS[Random.Range(0, g_Constants.HARD_MODE_BULLET_COLORS.Count)];
                    GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                    m_Color = randColor;
                    break;
                case g_Constants.GAME_DIFFICULTY_VERY_HARD:
                    {
                        randColor = g_Constants.VERY_EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.VERY_EASY_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }
            }
        }
        else
        {
            switch (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase)
            {
                case g_Constants.GAME_DIFFICULTY_VERY_EASY:
                    {
                        randColor = g_Constants.VERY_EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.VERY_EASY_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }

                case g_Constants.GAME_DIFFICULTY_EASY:
                    {
                        randColor = g_Constants.EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.EASY_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }


                case g_Constants.GAME_DIFFICULTY_NORMAL:
                    {
                        randColor = g_Constants.NORMAL_MODE_BULLET_COLORS[Random.Range(0, g_Constants.NORMAL_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }

                case g_Constants.GAME_DIFFICULTY_HARD:
                    {
                        randColor = g_Constants.HARD_MODE_BULLET_COLORS[Random.Range(0, g_Constants.HARD_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }

                case g_Constants.GAME_DIFFICULTY_VERY_HARD:
                    {
                        randColor = g_Constants.VERY_EASY_MODE_BULLET_COLORS[Random.Range(0, g_Constants.VERY_EASY_MODE_BULLET_COLORS.Count)];
                        GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<SimpleColorPicker>().m_Colors[randColor];
                        m_Color = randColor;
                        break;
                    }
            }
        }

        
    }

    public void MoveBullet()
    {
        // MoveTowards never steps past the target, so the bullet stops exactly on it. With speed 1
        // and a smoothed frame time of about 0.0167 s, it advances about 0.0167 units per call.
        // The target's position is read again on each call, so a target that moves is followed.
        transform.position = Vector2.MoveTowards(transform.position, m_Target.gameObject.transform.position, Time.smoothDeltaTime * m_Speed);
    }
}
