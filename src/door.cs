/*
 * Any collider entering this trigger plays open on the object tagged SF_Door, and leaving plays
 * close.
 */
using UnityEngine;

[System.Serializable]
public class door : MonoBehaviour {
	
	public door (){
	}
	
	public void  OnTriggerEnter ( Collider obj  ){
		
		GameObject.FindWithTag("SF_Door").GetComponent<Animation>().Play("open");
	}
	
	public void  OnTriggerExit ( Collider obj  ){
		
		GameObject.FindWithTag("SF_Door").GetComponent<Animation>().Play("close");
	}
	public void Main (){
	}
}
