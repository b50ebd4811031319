using UnityEngine;

public class Collector : GameScript {

	public PlayerCollector playerCollector;

	void Start () {
		if (playerCollector == null) {
			playerCollector = gameObject.GetComponent<PlayerCollector>();
			if (playerCollector == null) {
				Debug.LogError("Unassigned PlayerCollector on Collector, and Collector cannot find PlayerCollector on its own GameObject.");
			}
		}

	}
	
	//used for sending messages to the collector
	void OnCollectItem(string type){
		//send message to player's collector.
		if (isScriptActive) {
			playerCollector.gameObject.SendMessage("OnPlayerCollectItem", type, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
