/*
 * Egg bomb dropped by cloned clones: it flies left at its own random speed plus the current ground
 * speed, spinning, and is destroyed once its world x drops below 988. A tap or the bomb powerup
 * kills it for score; touching the diver destroys it without score; the duplicate-eggs powerup
 * spawns a copy offset up and right.
 */
using UnityEngine;

public class EggBomb : MonoBehaviour
{
    Transform tr_this;

    public float f_minSpeed;
    public float f_maxSpeed;

    float f_speed;

    Vector3 v_rotateSpeed;

    public GameObject go_swipeDeathParticlePrefab;
    public GameObject go_hitDeathParticlePrefab;

    void Awake() {
        tr_this = transform;

        // DiverCollider matches this name, and it also drops the suffix Instantiate adds to
        // copies.
        name = "EggBomb_clone";

        f_speed = Random.Range(f_minSpeed, f_maxSpeed);
        v_rotateSpeed = new Vector3(0f, 0f, Random.Range(350f, 650f));
    }

	void Update () {
        if (Global.b_gamePaused || Game.Instance.DiverCollided)
            return;

        tr_this.localPosition += Vector3.left * Time.deltaTime * (f_speed + Game.Instance.CurrentGroundSpeed);
        // Spin is scaled by the egg's own speed, so faster eggs turn faster.
        tr_this.Rotate(v_rotateSpeed * Time.deltaTime * f_speed);

        if (tr_this.position.x < 988f)
            Destroy(gameObject);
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
        ScoreHandler.Instance.AddScore(ScoreHandler.Instance.i_clonedCloneEggScore);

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
        PowerupHandler.onDuplicateEggs += Duplicate;
    }

    void OnDisable()
    {
        PowerupHandler.onBombCollected -= Kill;
        PowerupHandler.onDuplicateEggs -= Duplicate;
    }

    void Duplicate()
    {
        // The copy's Awake draws a fresh speed and spin.
        GameObject go = (GameObject)Instantiate(gameObject);
        go.transform.localPosition = tr_this.localPosition + new Vector3(0.5f, 0.5f, 0f);
    }
}
