/*
 * Runs the floor transition: when the level asks for the next-floor button, NextFloorButton runs a
 * second later and closes two gates over the screen, moves the level to the next floor and clears
 * dead enemies while they are shut, then reopens them. Awake records the open positions of the
 * button, gates and floor plate, which the reopen tweens return to. In infinity levels it also
 * counts and shows the floor reached, and InfinityNext resumes the transition from the continue
 * prompt.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class NextFloorGate : MonoBehaviour {

	public Transform nextFloorButton;//下一层button
	private Vector3 buttonStartPos;//button起始位置
	/// <summary>
	/// Set by the first NextFloorButton call and cleared only by Handle_showNextFloorButton, so
	/// each request plays the gates once even if clicked or invoked again.
	/// </summary>
	private bool isClick;

	public Transform gate_L;//zuo大门
	public Transform gate_R;//you大门
	private Vector3 gate_L_Pos;//zuo大门结束位置
	private Vector3 gate_R_Pos;//you大门结束位置

	public Transform floorNumGround;//楼层显示地面
	public Text floorNumText;//楼层显示text
	private Vector3 floorNumGroundStartPos;//显示地面起始位置

	public Image backGround;

	public GameObject infinityBtnGroup;//选择创造界面是否继续group

	public Text stepText;//当前进度text

	void Awake () {
		buttonStartPos = nextFloorButton.position;
		gate_L_Pos = gate_L.position;
		gate_R_Pos = gate_R.position;
		floorNumGroundStartPos = floorNumGround.position;
		infinityBtnGroup.SetActive(false);
		showInfinityStepTimes();

	}

	void OnEnable () {
		Manager.Level._showNextFloorButton += Handle_showNextFloorButton;
	}

	//显示当前层数
	private void showInfinityStepTimes () {
		if (Manager.levelInfo.levelType == LevelInfos.LevelType.Infinity) {
			stepText.text = "当前层数:" + PlayerData.getCurInfinityBattleStep();
		}else {
			stepText.gameObject.SetActive(false);
		}
	}

	void Handle_showNextFloorButton () {
		isClick = false;
		if (Manager.levelInfo.levelType == LevelInfos.LevelType.Infinity) {
			Invoke("NextFloorButton",1);
		}else {
			Invoke("NextFloorButton",1);
		}
	}

	void OnDisable () {
		Manager.Level._showNextFloorButton -= Handle_showNextFloorButton;
	}

	//是否继续创世界
	public void ShowInfinityGroup () {
		infinityBtnGroup.SetActive(true);
	}

	public void InfinityNext () {
		infinityBtnGroup.SetActive(false);
		Invoke("NextFloorButton",1);
	}

	public void NextFloorButton () {
		if (!isClick) {
			// One step per floor, counted only by the call that plays the gates.
			if (Manager.levelInfo.levelType == LevelInfos.LevelType.Infinity) {
				PlayerData.setCurInfinityBattleStep(PlayerData.getCurInfinityBattleStep() + 1);
			}
			// Timing from the call: the gates shut within 0.3 s, stay closed until 1.5 s and are
			// back open at 1.8 s.
			float time = 0.3f;
			float delay = 1.5f;
			HOTween.To(nextFloorButton,time,new TweenParms().Prop("position",buttonStartPos).Ease(EaseType.EaseInQuad));
			// The floor changes once the gates have closed, while the screen is covered.
			HOTween.To(gate_L,time,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseOutQuad).OnStepComplete(MoveToNextFloor));
			HOTween.To(gate_R,time,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseOutQuad));
			HOTween.To(floorNumGround,time,new TweenParms().Prop("localPosition",Vector3.zero).Ease(EaseType.EaseOutQuad).OnStepComplete(DestroyDeadEnemy));//楼层地板期待动画

			HOTween.To(gate_L,time,new TweenParms().Prop("position",gate_L_Pos).Ease(EaseType.EaseInQuad).Delay(delay));//zuo大们动画
			HOTween.To(gate_R,time,new TweenParms().Prop("position",gate_R_Pos).Ease(EaseType.EaseInQuad).Delay(delay));//you大们动画
			HOTween.To(floorNumGround,time,new TweenParms().Prop("position",floorNumGroundStartPos).Ease(EaseType.EaseInQuad).Delay(delay));//楼层地板期待动画
			isClick = true;
		}
	}

	void DestroyDeadEnemy () {
		Manager.Level.OnDestroyDeadEnemy();
	}

	void MoveToNextFloor () {
		Manager.Level.OnMoveNextFloor();
		// Refreshed here so the shown count includes the step just added.
		showInfinityStepTimes();
	}

}
