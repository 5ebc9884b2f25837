/*
 * Controls one obstacle whose clone can be knocked off and which spawns extra clones while it is
 * still far from the character. Each enable picks a rock color, takes its height from Game,
 * registers as a destination and restarts the cloning timer. Each disable restores the clone,
 * shell and egg to their cached start poses and destroys the spawned clones, so the same object
 * can be enabled again. Update does nothing while paused or after the diver collides.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle : MonoBehaviour 
{
	public tk2dSprite				o_rock;
	public Color[]					c_rockColors;
	
	/// <summary>
	/// Guards the one-time caching of start poses so a later enable never records a moved pose.
	/// </summary>
	private bool					b_wasInit;
	private Transform				tr_this;

	public Transform				tr_clone;
	public Transform				tr_shell;

	public GameObject				o_go_cloneLive;
	public GameObject				go_cloneDead;

	public int						i_maxClones										= 3;
	public float					f_safeDistance									= 5.0f;
	public float					f_minCloningTime								= 4.0f;
	public float					f_maxCloningTime								= 2.0f;
	public float					f_fallSpeed										= 9.81f;
	
	private Vector3					v_cloneStartPos;
	private Vector3					v_cloneStartRot;
	private Vector3					v_shellStartPos;
	private Vector3					v_shellStartRot;
	
	private Vector3					v_cloneMoveSpeed;				
	private Vector3					v_shellMoveSpeed;				
	
	private Vector3					v_cloneRotSpeed;
	private Vector3					v_shellRotSpeed;
	
	private bool					b_cloneKilled;
	
	public GameObject				go_eggBomb;
	private Transform				tr_eggBomb;
	private Vector3					v_eggStartPos;
	private Vector3					v_eggRot;
	private bool					b_eggFired;

	private List<GameObject>		l_clonedClones;
	public GameObject				go_clonedClonePrefab;
	
	private bool					b_cloningEnabled;
	private float					f_charPosX;
	private float					f_dist;
	private float					f_cloneTimer;
	
	public ParticleSystem			ps_cloneHit;
	
	
	
	//CALLBACKS
	void OnEnable()
	{
		if(!b_wasInit)
		{
			b_wasInit = true;
			
			tr_this = transform;
			
			tr_eggBomb = go_eggBomb.transform;
			v_eggStartPos = tr_eggBomb.localPosition;
			v_eggRot = new Vector3(0.0f, 0.0f, 500.0f);
			
			v_cloneStartPos = tr_clone.localPosition;
			v_cloneStartRot = tr_clone.localEulerAngles;
			
			v_shellStartPos = tr_shell.localPosition;
			v_shellStartRot = tr_shell.localEulerAngles;

			l_clonedClones = new List<GameObject>();
		}
		
		o_rock.color = c_rockColors[Random.Range(0, c_rockColors.Length)];
		Vector3 pos = tr_this.localPosition;
		pos.y = Game.Instance.GetObstacleHeight();
		tr_this.localPosition = pos;
		
		Game.Instance.AddDestination(tr_this);
		
		b_cloneKilled = false;
		b_eggFired = false;
		f_cloneTimer = f_minCloningTime;
		b_cloningEnabled = true;
		// The character's x position is sampled once at spawn; the obstacle stops cloning once it
		// is within f_safeDistance of that point.
		f_charPosX = Game.Instance.CharacterTransform.position.x;
	}
	
	/// <summary>
	/// Launches clone and shell with random sideways speed and spin, turns off the clone collider
	/// so it cannot be hit twice, swaps to the dead look and adds the clone score.
	/// </summary>
	public void CloneHit()
	{
		v_cloneMoveSpeed = new Vector3(Random.Range(2.5f, 5.0f), 0.0f, 0.0f);
		v_shellMoveSpeed = new Vector3(Random.Range(2.5f, 5.0f), 0.0f, 0.0f);
		
		v_cloneRotSpeed = new Vector3(0.0f, 0.0f, Random.Range(120.0f, 260.0f));
		v_shellRotSpeed = new Vector3(0.0f, 0.0f, Random.Range(120.0f, 260.0f));
		
		tr_clone.collider.enabled = false;
		b_cloneKilled = true;
		
		o_go_cloneLive.SetActive(false);
		go_cloneDead.SetActive(true);
		
		ps_cloneHit.gameObject.SetActive(true);
		ps_cloneHit.Play();
		
		ScoreHandler.Instance.AddScore(ScoreHandler.Instance.i_cloneScore);
	}
	
	void Update()
	{
		if(Global.b_gamePaused || Game.Instance.DiverCollided)
		{
			return;
		}
		
		if(b_cloneKilled)
		{			
			// Simple ballistic fall: vertical speed starts at zero and drops by f_fallSpeed each
			// second.
			tr_clone.localPosition += v_cloneMoveSpeed * Time.deltaTime;
			tr_shell.localPosition += v_shellMoveSpeed * Time.deltaTime;
			
			v_cloneMoveSpeed.y -= Time.deltaTime * f_fallSpeed;
			v_shellMoveSpeed.y -= Time.deltaTime * f_fallSpeed;
		
			tr_clone.Rotate(v_cloneRotSpeed * Time.deltaTime);
			tr_shell.Rotate(-v_shellRotSpeed * Time.deltaTime);
		}
		
		// No new clones once i_maxClones exist or cloning has stopped; the list empties only on
		// disable.
		if(l_clonedClones.Count < i_maxClones && b_cloningEnabled)
		{
			f_cloneTimer -= Time.deltaTime;
			
			if(f_cloneTimer < 0.0f)
			{
				// Example with the defaults: at ground speed 0 the next clone comes in 4 s, at 0.5
				// in 3 s and at 1 in 2 s.
				f_cloneTimer = f_minCloningTime + (f_maxCloningTime - f_minCloningTime) * Game.Instance.GroundSpeedPercent;

				GameObject	newClone = (GameObject)Instantiate(go_clonedClonePrefab);
				
				newClone.transform.parent = tr_this;
				// A random z offset up to 1 spreads the clones in depth.
				newClone.transform.localPosition = tr_clone.localPosition + new Vector3(0.0f, 0.0f, Random.Range(0.0f, 1.0f));
				l_clonedClones.Add(newClone);
			}
		}
		
		f_dist = tr_this.position.x - f_charPosX;
		// Once closer than f_safeDistance, cloning stays off until the next enable.
		if(f_dist < f_safeDistance && b_cloningEnabled)
		{
			b_cloningEnabled = false;
		}
	}
	
	void OnDisable()
	{
		b_cloneKilled = false;
		tr_clone.localPosition = v_cloneStartPos;
		tr_clone.localEulerAngles = v_cloneStartRot;
		
		tr_shell.localPosition = v_shellStartPos;
		tr_shell.localEulerAngles = v_shellStartRot;
		
		tr_eggBomb.localPosition = v_eggStartPos;
		go_eggBomb.SetActive(false);
		
		tr_clone.collider.enabled = true;
		o_go_cloneLive.SetActive(true);
		go_cloneDead.SetActive(false);
		
		// Spawned clones are destroyed, not reused.
		for(int i=0 ; i<l_clonedClones.Count ; i++)
		{
			Destroy(l_clonedClones[i]);
		}
		l_clonedClones.Clear();
		
		ps_cloneHit.gameObject.SetActive(false);
	}
}
