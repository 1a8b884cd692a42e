/*
 * Spawns a coin or diamond pickup that hops up and lands, then after a random delay flies to the
 * "CoinPosition" object and credits the player. Awake starts the drop tween and picks the delay.
 * Update counts time and launches the flight coroutine. The flight tween's completion calls
 * AddCoins, which adds count to the matching Manager total, saves it through PlayerData, plays a
 * sound and hands the object to ObjectBuffer.
 */
using UnityEngine;
using System.Collections;

public class Coins : MonoBehaviour {

	public enum type {
		coin,
		diamond
	}
	/// <summary>
	/// Picks the counter, save call and sound used by DropAudioPlay, AddAudioPlay and AddCoins.
	/// </summary>
	public Coins.type _type ;
	public int count;

	private float time;
	private float coolTime;
	public ParticleSystem glow;

	void Awake(){
		// The random offset lies within a radius of 0.2. Only coins apply it, to their glow.
		Vector2 v = Random.insideUnitCircle * 0.2f;
		if (_type == type.coin) {
			glow.transform.position += new Vector3 (v.x, v.y, 0);
		}
		Drop ();
		// The delay is between 1 and 4 seconds. Update adds 1.5 s more, so with a delay of 2 the
		// coin starts flying 3.5 s after it spawns.
		coolTime = Random.Range (1f, 4f);
	}

	void OnEnable(){
		Manager.Level.moveNextFloor += HandlemoveNextFloor;
	}

	void HandlemoveNextFloor(int id){}
	
	void OnDisable(){
		Manager.Level.moveNextFloor -= HandlemoveNextFloor;
	}


	private void Drop () {
		Holoville.HOTween.HOTween.To (transform, 0.2f, new Holoville.HOTween.TweenParms ().Prop ("position", transform.position + new Vector3 (0, 2, 0)).Ease (Holoville.HOTween.EaseType.EaseOutSine ).OnStepComplete( delegate() {
			// transform.position is read when the first tween completes, which is 2 units above
			// the start. The target is therefore 0.2 units below the spawn point.
			Holoville.HOTween.HOTween.To (transform, 0.3f, new Holoville.HOTween.TweenParms ().Prop ("position", transform.position - new Vector3 (0, 2.2f, 0)).Ease (Holoville.HOTween.EaseType.EaseOutBounce ).OnStepComplete(delegate {
				DropAudioPlay();
			}));
		}));
	}

	void OnMouseDown(){
	}

	void Update(){
		time += Time.deltaTime;
		if (time >= coolTime) {
			// time is reset so that it counts toward the next launch.
			glow.Play ();
			time = 0;
			StartCoroutine (MoveToTarget (1.5f));
		}
	}

	void DropAudioPlay(){
		switch(_type){
		case type.coin:
			AudioManager.OnAudioPlay ("CoinDrop", 0.75f, 1.2f, false, 0f);
			break;
		case type.diamond:
			AudioManager.OnAudioPlay ("StoneDrop", 0.9f, 1.2f, false, 0f);
			break;
		}
	}

	void AddAudioPlay(){
		switch(_type){
		case type.coin:
			AudioManager.OnAudioPlay ("CoinDrop", 0.5f, 1f, false, 0f);
			break;
		case type.diamond:
			AudioManager.OnAudioPlay ("StoneDrop", 0.9f, 2f, false, 0f);
			break;
		}
	}

	void AddCoins(){
		switch(_type){
		case type.coin:
			Manager.coins += count;
            PlayerData.SaveCoins(count, 0, GoldCost.UNKNOWN, null);
			break;
		case type.diamond:
			Manager.diamonds += count;
            PlayerData.SaveDiamonds(count,0, DiamondCost.UNKNOWN, null);
			break;
		}
		AddAudioPlay ();
		ObjectBuffer.DestroyBufferObject (gameObject);
	}

	IEnumerator MoveToTarget(float delay){
		yield return new WaitForSeconds (delay);
		// The target is looked up by name on every flight. The coin keeps its own z so that it
		// stays at its depth.
		Vector3 pos = GameObject.Find ("CoinPosition").transform.position;
		Vector3 targetPos = new Vector3 (pos.x, pos.y, transform.position.z);
		// Credited and pooled on arrival, which also ends the relaunches from Update.
		Holoville.HOTween.HOTween.To (transform, 0.35f, new Holoville.HOTween.TweenParms ().Prop ("position", targetPos ).Ease (Holoville.HOTween.EaseType.EaseInSine ).OnStepComplete(AddCoins));
	}
}
