/*
 * Trigger zone that may spawn the enemigo. Start hides the zone's and the spawn markers' renderers
 * and records the enemy's start position and initial probability. On entry a roll decides whether
 * it spawns. A spawn starts the optional terror music, stops the Player's audio, schedules
 * startMusicTerror at 5 s and hideEnemy at 30 s, and lowers probability.
 */
using UnityEngine;

[System.Serializable]
public class StartEnemig : MonoBehaviour {
	
	public Transform aparece;
	public Transform aparece1;
	public Transform enemigo;
	public int probability;
	private int initProbability;
	private Vector3 initPosition;
	public bool init = true;
	public GameObject musicTerrorChucky;
	public void  Start (){
		this.initProbability = this.probability;
		this.initPosition = this.enemigo.position;
		this.GetComponent<Renderer>().enabled = false;
		this.aparece.GetComponent<Renderer>().enabled = false;
		if (this.aparece1) {
			this.aparece1.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void  Update (){
	}
	
	/// <summary>
	/// Removes 55% using integer division: 50 drops to 23, then 11, then 5.
	/// </summary>
	public void  changeProbability (){
		var probabilityModify = this.probability * 55 / 100;
		this.probability -= probabilityModify;
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		var roll = UnityEngine.Random.Range(0, 100);
		// Range(0, 100) yields 0 to 99, so a probability of 50 spawns on 51 of 100 rolls. An enemy
		// that is already active blocks spawning.
		if (roll <= this.probability && !this.enemigo.gameObject.activeInHierarchy) {
			// aparece is used while probability still equals its initial value and init is set, or
			// when aparece1 is absent. Otherwise aparece1 gets rolls 41 to 99, a 59% chance.
			if (this.probability == this.initProbability && this.init || !this.aparece1) {
				this.enemigo.position = this.aparece.position;
				this.enemigo.gameObject.SetActive(true);
			}
			 else {
				if (UnityEngine.Random.Range(0, 100) > 40) {
					this.enemigo.position = this.aparece1.position;
					this.enemigo.gameObject.SetActive(true);
				}
				 else {
					this.enemigo.position = this.aparece.position;
					this.enemigo.gameObject.SetActive(true);
				}
			}
			if (this.musicTerrorChucky) {
				
				this.musicTerrorChucky.GetComponent<AudioSource>().Play();
			}
			GameObject.FindWithTag("Player").GetComponent<AudioSource>().Stop();
			this.Invoke("hideEnemy", 30);
			this.Invoke("startMusicTerror", 5.0f);
			this.changeProbability();
		}
		 else {
			// A failed roll with the enemy hidden and probability below 8 restores the initial
			// value, as after the drop to 5.
			if (!this.enemigo.gameObject.activeInHierarchy && this.probability < 8) {
				this.probability = this.initProbability;
			}
		}
	}
	
	/// <summary>
	/// Undoes a spawn and hands audio back to the Player's source.
	/// </summary>
	public void  hideEnemy (){
		this.enemigo.gameObject.SetActive(false);
		this.enemigo.position = this.initPosition;
		this.enemigo.GetComponent<AudioSource>().Stop();
		GameObject.FindWithTag("Player").GetComponent<AudioSource>().Play();
	}
	
	public void  startMusicTerror (){
		if (this.musicTerrorChucky) {
			this.musicTerrorChucky.GetComponent<AudioSource>().Stop();
		}
		this.enemigo.GetComponent<AudioSource>().Play();
	}
	public void Main (){
	}
}
