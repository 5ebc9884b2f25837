/*
 * Boss egg that homes in on the character at f_speed units per second while spinning, until it
 * reaches the diver or is tapped or cleared by the bomb powerup. Unlike EggBomb it ignores ground
 * speed and the duplicate powerups, and only a kill, not a hit, awards i_bossEggScore.
 */
using UnityEngine;

public class EggBombBoss : MonoBehaviour
{
    Transform tr_this;

    public float f_speed = 2f;
    public float f_rotateSpeed = 2f;

    Vector3 v_rotateSpeed;

    public GameObject go_swipeDeathParticlePrefab;
    public GameObject go_hitDeathParticlePrefab;

    void Awake()
    {
        tr_this = transform;

        // DiverCollider recognises the boss's eggs by this name.
        name = "EggBomb_boss";

        v_rotateSpeed = new Vector3(0f, 0f, Random.Range(350f, 650f));
    }

    void Update()
    {
        if (Global.b_gamePaused || Game.Instance.DiverCollided)
            return;

        // Pausing or a diver collision freezes the egg in place.
        tr_this.localPosition = Vector3.MoveTowards(tr_this.position, Game.Instance.CharacterTransform.position, Time.deltaTime * f_speed);

        tr_this.Rotate(v_rotateSpeed * Time.deltaTime * f_rotateSpeed);
    }

    void OnMouseDown()
    {
        if (Global.en_killType == KillType.Mouse)
        {
            Game.Instance.PlayTapSound();
            Kill();
        }
    }

    public void Kill()
    {
        ScoreHandler.Instance.AddScore(ScoreHandler.Instance.i_bossEggScore);

        GameObject go = (GameObject)Instantiate(go_swipeDeathParticlePrefab);
        go.transform.position = tr_this.position;

        Destroy(gameObject);
    }

    public void Hit()
    {
        GameObject go = (GameObject)Instantiate(go_hitDeathParticlePrefab);
        go.transform.position = tr_this.position;

        Destroy(gameObject);
    }

    void OnEnable()
    {
        PowerupHandler.onBombCollected += Kill;
    }

    void OnDisable()
    {
        PowerupHandler.onBombCollected -= Kill;
    }
}
