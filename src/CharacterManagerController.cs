using UnityEngine;

public class CharacterManagerController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void OnTriggerEnter(Collider collider){
        // Any collider toggles the parent's second child, so the parent needs at least two
        // children.
        gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
    }
    public void OnTriggerExit(Collider collider){
        gameObject.transform.parent.GetChild(1).gameObject.SetActive(false);
    }
}
