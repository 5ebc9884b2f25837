/*
 * Routes the diver's trigger contacts by the other object's name, telling the enemy hit to play
 * its hit effect and telling Game what kind of hit or crash occurred.
 */
using UnityEngine;

public class DiverCollider : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "CloneParent")
        {
            // The clone's trigger object sits under its Obstacle, so the component is fetched from
            // the parent.
            other.transform.parent.GetComponent<Obstacle>().CloneHit();
            GameMenu.Instance.CloneHit();
            Game.Instance.CloneHit();
        }
        else if (other.name == "ClonedClone")
        {
            other.GetComponent<ClonedClone>().Hit();
            Game.Instance.HitByClonedClone();
        }
        else if (other.name == "EggBomb_clone")
        {
            other.GetComponent<EggBomb>().Hit();
            Game.Instance.HitByClonedCloneEggBomb();
        }
        else if (other.name == "EggBomb_boss")
        {
            other.GetComponent<EggBombBoss>().Hit();
            Game.Instance.HitByBossEggBomb();
        }
		else if (other.name == "BossCollider")
		{
			Game.Instance.HitByBoss();
		}
		else if (other.name == "GroundCollider")
		{
			Game.Instance.Collided(true);
		}

    }
}
