/*
 * Fills the stats panel for the selected player and lets the player spend stat points. The target
 * comes from the scroll view on enable and from player switch events after that. Each stat button
 * raises a point, then broadcasts a data refresh, which this view answers by redrawing only when
 * the refreshed character is its own. Redrawing formats each stat, enables the add buttons only
 * while points remain, and tints stats that have a positive bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoSwitch : MonoBehaviour {
		public GameObject levelUpWarning;
		/// <summary>
		/// Makes CheckPlayerLevelUp run only on the first player switch this component receives.
		/// </summary>
		private bool isCheckLevelUp = false;
		
		private Players targetPlayer;
		
		public Text nameText;
		public Text lvText;
		public Text strText;
		public Text danmageText;
		public Text hpText;
		
		public Text agiText;
		public Text critText;
		public Text dodgeText;
		
		public Text magText;
		public Text magicDanmageText;
		public Text staText;
		public Text expText;
		public Text spText;
		
		public Image expSlider;
		
		public GameObject[] AddButtons;
		public Color properyNormalColor;
		public Color properyGreenColor;
		
		public Transform playerConnect;

		public ScrollView scrollView;

		void Start(){

		}
		
		void OnEnable () {
				// The current player is read before RefreshData runs below, so the first draw has
				// a target.
				targetPlayer = scrollView.getCurPlayer();				

				MenuManager._playerSwitch += Handle_playerSwitch;
				MenuManager._refreshData += Handle_refreshData;
				RefreshData();
		}

		private void Handle_playerSet(bool isOpen)
		{
			
		}
		
		private void Handle_refreshData(Players player){
				// Characters are compared rather than objects, so a refresh for another player
				// leaves this panel as it is.
				if(player.character == targetPlayer.character){
						RefreshData();
				}
		}

		private void Handle_playerSwitch(Players player, CharacterLocalization localization)
		{
				targetPlayer = player;
				RefreshData();

				if(!isCheckLevelUp){
						CheckPlayerLevelUp();
						isCheckLevelUp = true;
				}
		}

		void OnDisable () {
				MenuManager._playerSwitch -= Handle_playerSwitch;
				MenuManager._refreshData -= Handle_refreshData;
				MenuManager._playerSet -= Handle_playerSet;
		}
		
		public void StrButton(){
				// At Level_04 strength stays open until the level up step is done, while the other
				// three stat buttons stay closed for the whole level.
				if(Manager.TargetLevel == GuideLevel.Level_04 && HelpManager.HasFinishedLevelUp == 1)
						return;
			
				AudioManager.OnAudioPlay("CharacterButton", 1, 3, false);
				targetPlayer.player.AddStr();
				// This broadcast also reaches this view's own handler, which redraws the panel
				// with the new values.
				MenuManager.OnRefreshData(targetPlayer);
				MenuManager.OnAddStats();
				SpTipManager.SetSp(0, 1);
		}
		
		public void AgiButton(){
				if(Manager.TargetLevel == GuideLevel.Level_04)
						return;
				
				AudioManager.OnAudioPlay("CharacterButton", 1, 3, false);
				targetPlayer.player.AddAgi();
				MenuManager.OnRefreshData(targetPlayer);
				MenuManager.OnAddStats();
				SpTipManager.SetSp(0, 1);
		}
		
		public void MagButton(){
				if(Manager.TargetLevel == GuideLevel.Level_04)
						return;
				
				AudioManager.OnAudioPlay("CharacterButton", 1, 3, false);
				targetPlayer.player.AddMag();
				MenuManager.OnRefreshData(targetPlayer);
				MenuManager.OnAddStats();
				SpTipManager.SetSp(0, 1);
		}
		
		public void StaButton(){
				if(Manager.TargetLevel == GuideLevel.Level_04)
						return;
				
				AudioManager.OnAudioPlay("CharacterButton", 1, 3, false);
				targetPlayer.player.AddSta();
				MenuManager.OnRefreshData(targetPlayer);
				MenuManager.OnAddStats();
				SpTipManager.SetSp(0, 1);
		}

		private void RefreshData(){
				Players targetPlayer = this.targetPlayer;
				strText.text = targetPlayer.player.strength.ToString();
				// Format examples: hp 7 shows as 07, a damage range of 12.4 to 18.6 shows as 12 -
				// 19, and a crit rate of 5.27 shows as 5.3%.
				hpText.text = targetPlayer.player.hpMax.ToString("00");
				danmageText.text = targetPlayer.player.danmage.x.ToString("0") + " - " + targetPlayer.player.danmage.y.ToString("0");
				agiText.text = targetPlayer.player.agility.ToString();
				critText.text = targetPlayer.player.critRate.ToString("0.0") + "%";
				dodgeText.text = targetPlayer.player.dodgeRate.ToString("0.0") + "%";
				magText.text = targetPlayer.player.magic.ToString();
				magicDanmageText.text = targetPlayer.player.magicDanmage.x.ToString("0") + " - " + targetPlayer.player.magicDanmage.y.ToString("0");
				spText.text = "剩余属性点: " + targetPlayer.player.spPoints.ToString();
				staText.text = targetPlayer.player.stamina.ToString();
				
				//当属性点大于0时，可以进行升级
				foreach(GameObject btn in  AddButtons){
						// With no points left each add button is dimmed to half alpha and its
						// Button component disabled, so it stops taking clicks.
						if(targetPlayer.player.spPoints > 0){
								btn.GetComponent<Image>().color = Color.white;
								btn.GetComponent<Button>().enabled = true;
						}else{
								btn.GetComponent<Image>().color = new Color(1,1,1,0.5f);
								btn.GetComponent<Button>().enabled = false;
						}
				}
				
				//根据牧师buff来改变各种属性
				if(targetPlayer.player.extraProperty.danmage.x > 0){
						danmageText.color = properyGreenColor;
				}else{
						danmageText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.cirtRate > 0){
						critText.color = properyGreenColor;
				}else{
						critText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.magicDanmage.x > 0){
						magicDanmageText.color = properyGreenColor;
				}else{
						magicDanmageText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.hp > 0){
						hpText.color = properyGreenColor;
				}else{
						hpText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.str > 0){
						strText.color = properyGreenColor;
				}else{
						strText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.agi > 0){
						agiText.color = properyGreenColor;
				}else{
						agiText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.mag > 0){
						magText.color = properyGreenColor;
				}else{
						magText.color = properyNormalColor;
				}
				
				if(targetPlayer.player.extraProperty.sta > 0){
						staText.color = properyGreenColor;
				}else{
						staText.color = properyNormalColor;
				}
		}

		private void CheckPlayerLevelUp(){
		}
}
