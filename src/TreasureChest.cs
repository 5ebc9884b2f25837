/*
 * Bobs the helper up and down by 0.1 units and rocks the chest by up to 10 degrees until
 * Collected. Collected stops the motion, destroys the helper and spawns a pickup particle at the
 * chest's origin.
 */
using UnityEngine;

public class TreasureChest : MonoBehaviour
{
	public Transform tr_chest;

	public Transform tr_helper;
	public GameObject go_pickupParticlePrefab;

	private float f_time;

	private bool b_enabled;

	private void Awake()
	{
		b_enabled = true;
	}


	// Update is called once per frame
	void Update ()
	{
		if(!b_enabled)
			return;

		f_time += Time.deltaTime;

		tr_helper.localPosition = new Vector3(0, Mathf.Sin(3.14f * f_time), 0) * 0.1f;
		tr_chest.eulerAngles = new Vector3(0, 0, Mathf.Sin(1.5f * f_time)) * 10;
	}

	public void Collected()
	{
		// This is cleared before the helper is destroyed, so Update never touches the destroyed
		// transform.
		b_enabled = false;

		Destroy(tr_helper.gameObject);

		// GET PARTICLE AND START IT
		GameObject go_pickupParticle = (GameObject)Instantiate(go_pickupParticlePrefab);
		go_pickupParticle.transform.parent = transform;
		go_pickupParticle.transform.localPosition = Vector3.zero;

	}
}
