/*
 * Slides the class name panel in and out with 0.3 second tweens and shows the name of the player
 * picked by each player switch event.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class PlayerClassSwitch : MonoBehaviour
{
		
		private Vector3 startPos;
		public Text className;

		void Awake()
		{
				startPos = transform.position;				
		}

		public void Show()
		{
				HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutSine));
		}
		
		public void Close(){
				// Show targets local zero, but Close returns to the world position captured in
				// Awake.
				HOTween.To(transform, 0.3f, new TweenParms().Prop("position", startPos).Ease(EaseType.EaseInSine));
		}

		void OnEnable()
		{
				MenuManager._playerSwitch += Handle_playerSwitch;			
		}
		
		private void Handle_playerSwitch(Players player, CharacterLocalization localization){
				className.text = localization.playerName;
		}

		void OnDisable()
		{
				MenuManager._playerSwitch -= Handle_playerSwitch;
		}
}
