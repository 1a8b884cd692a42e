/*
 * Builds the daily mission list. On start it checks the network time against a stored date and, on
 * a new day, resets each mission's status and progress. It then creates one row per task type from
 * a prefab, fills it from task data and saved player data, sorts the rows and stacks them under
 * the scroll content. Each row's buttons call receiveAward, which pays both rewards of a claimable
 * mission, or gotoBtn, which closes this panel and opens the screen for that task. Gameplay code
 * feeds progress through the static addMissionProgress, which marks a mission claimable once its
 * target is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MissionManager : MonoBehaviour {
	
	/// <summary>
	/// Rows created in Start, kept so they can be sorted and parented only after every row is
	/// filled.
	/// </summary>
	private List< MissionInfo> missionInfos = null;
	/// <summary>
	/// Today's date from the network clock, set in the networkCheck callback and reused by
	/// SetLastDate.
	/// </summary>
	private DateTime now = new DateTime ();
	
	public GameObject missionGo;
	public Transform content;

	void Start () {
		//今日重设标识
		bool isRefresh = false;
		
		//初始化列表
		missionInfos = new List<MissionInfo>();
		
		// isRefresh is set inside this callback; the loop below reads whatever value it holds when
		// the loop runs.
		DataRead.getInstance().getOtherDataManager().timeData.networkCheck(delegate{
			//获得当前时间 
			int nowTimestamp = DataRead.getInstance().getOtherDataManager().timeData.getTimeStamp();
			// Whole dates are compared below, so two dates exactly one year apart are different
			// days.
			now = SlashTools.UnixTimeStampToDateTime(nowTimestamp);

			//获得上次检测时间
			DateTime lastDate = GetLastDate();

			//如果与新的一天，就重设任务完成情况，否则就用上次的数据
			if(now.Date != lastDate.Date){
				
				isRefresh = true;//是否是更新
				
				//设置一下新的天数
				SetLastDate();
			}
		});
		
		//读取数据
		foreach(TaskType type in Enum.GetValues(typeof(TaskType))){
			// None is not a real mission, so it gets no row.
			if(type == TaskType.None){
				continue;
			}
			// One prefab instance per task type; it stays unparented until the layout pass after
			// sorting.
			GameObject go = Instantiate(missionGo);
			MissionInfo missionInfo = go.GetComponent<MissionInfo>();
			missionInfos.Add(missionInfo);
			TaskData single = DataRead.getInstance().getTaskDataManager().getSingleTaskDataByType(type);
			
			//设置一次数据
			missionInfo.type = type;
			missionInfo.name.text = single.name;
			missionInfo.desc.text = single.des;
			SlashTools.SetSprite(missionInfo.icon,"Mission_"+missionInfo.type.ToString());
			
			//icon
			SlashTools.SetSprite(missionInfo.awardIcon1,ItemData.getUIImageName(single.award1Type,single.award1Id));
			missionInfo.awardNumber1.text = "X" + single.award1Num;
			// Resizing after the sprite is set gives gold, diamond and equipment reward icons
			// their fixed sizes instead of the prefab size.
			resetIconSize(single.award1Type,missionInfo.awardIcon1.gameObject);
			
			SlashTools.SetSprite(missionInfo.awardIcon2,ItemData.getUIImageName(single.award2Type,single.award2Id));
			missionInfo.awardNumber2.text = "X" + single.award2Num;
			resetIconSize(single.award2Type,missionInfo.awardIcon2.gameObject);
			
			int status;
			int progress;
			
			//更新这个类型的进度
			if(isRefresh){
				//更新状态
				status = PlayerData.setMissionStatusByType(missionInfo.type,TaskStatus.CantReceive);
				// On a new day the mission goes back to in progress with zero progress; the
				// setters' return values become the row's status and progress.
				progress = PlayerData.setMissionProgressByType(missionInfo.type,0);
			}else{
				//获得状态
				status = PlayerData.getMissionStatusByType(missionInfo.type);
				progress = PlayerData.getMissionProgressByType(missionInfo.type);
			}
			
			missionInfo.status = status;//save变量是首次加载类型或者已经更新以后的改变结果
			
			//根据不同任务类型显示
			if(status == (int)TaskStatus.CantReceive){
				
				//能接（）
				missionInfo.gotoBtn.SetActive(true);
				
				//进度显示 && 目标值显示
				missionInfo.progress.text = progress + "/" + single.value;
				
				//不可领取
				missionInfo.hasReceiveBtn.SetActive(false);
				// Only the in-progress case writes the progress text, e.g. progress 2 against a
				// target of 5 reads 2/5; claimable and collected rows keep the prefab's text.
				missionInfo.receiveBtn.SetActive(false);
			}else if(status == (int)TaskStatus.CanReceive){
				
				//不能接
				missionInfo.gotoBtn.SetActive(false);
				
				//已经领取
				missionInfo.hasReceiveBtn.SetActive(false);
				
				//可以领取
				missionInfo.receiveBtn.SetActive(true);
			}else if(status == (int)TaskStatus.HasReceive){
				
				//不能接
				missionInfo.gotoBtn.SetActive(false);
				
				//已经领取
				missionInfo.hasReceiveBtn.SetActive(true);
				
				//可以领取
				missionInfo.receiveBtn.SetActive(false);
			}
			
			// missionInfo is declared inside the loop body, so each lambda captures its own row.
			missionInfo.gotoBtn.GetComponent<Button>().onClick.AddListener(() => gotoBtn(missionInfo));
			missionInfo.receiveBtn.GetComponent<Button>().onClick.AddListener(() => receiveAward(missionInfo));
		}
		
		//排序
		missionInfos.Sort();
		
		//重置父对象状态
		RectTransform parentRT = content.GetComponent<RectTransform>();
		// Sort with no comparer uses MissionInfo's own default ordering. Each row adds 145 to the
		// content height, so for example 8 rows plus the 10 top margin grow the height by 1170.
		foreach(MissionInfo info in missionInfos){
			parentRT.sizeDelta += new Vector2(0, 145);//145为每个具体任务条的大小
			info.gameObject.SetActive(true);
			info.gameObject.transform.SetParent(content);
			// SetParent keeps the world position by default, so the scale is reset to one after
			// reparenting.
			info.gameObject.transform.localScale = Vector3.one;
		}
		parentRT.sizeDelta += new Vector2(0, 10);//加10为了上边距
		content.transform.localPosition = new Vector3(0,-800,0);//自动回到最顶端
	}
	
	private void resetIconSize(ItemType type,GameObject go){
		//图标大小同比例特殊改变
		if(type == ItemType.Diamond || type == ItemType.Gold){
			// Gold and diamond icons become 38 by 38 and equipment icons 70 by 70; other item
			// types keep the prefab's size.
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(38,38);
		}else if(type == ItemType.Equip){
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(70,70);
		}
	}
	
	//获得上次侦测的时间
	private DateTime GetLastDate () {
		// With no stored value the fallback date is long past, so the first run counts as a new
		// day and resets all missions. The string is parsed with the current culture, the same
		// culture SetLastDate formats it with.
		string result = TactilePlayerData.GetString ("MissionRefreshTime","1999-11-11 00:00:00");
		return DateTime.Parse(result);
	}
	
	//设置上次侦测的时间
	private void SetLastDate(){
		// Only the day part of now is kept; midnight is appended so GetLastDate parses a full date
		// and time.
		string str = now.ToShortDateString() + " 00:00:00";	
		TactilePlayerData.SetString ("MissionRefreshTime",str);
	}

	//领取奖励
	public void receiveAward(MissionInfo missionInfo){
		
		//状态验证
		int status = PlayerData.getMissionStatusByType(missionInfo.type);
		// Only a claimable mission pays; any other status, including an already collected one,
		// pays nothing.
		if(status != (int)TaskStatus.CanReceive){
			return;
		}
		
		//发奖励
		TaskData single = DataRead.getInstance().getTaskDataManager().getSingleTaskDataByType(missionInfo.type);
		// Status is read from PlayerData rather than from the row, so a repeated click after
		// collection pays nothing. Both rewards are granted before the status becomes collected.
		DataRead.getInstance().AddResource(single.award1Type,single.award1Id,single.award1Num);
		DataRead.getInstance().AddResource(single.award2Type,single.award2Id,single.award2Num);
		
		//改变状态
		PlayerData.setMissionStatusByType(missionInfo.type,TaskStatus.HasReceive);
		
		//按钮
		missionInfo.gotoBtn.SetActive(false);
		missionInfo.hasReceiveBtn.SetActive(true);
		missionInfo.receiveBtn.SetActive(false);
		
		//是否有任务可以领取
		MissionTips.OnCheckMissionTips(false);
	}
	
	//前往任务
	public void gotoBtn(MissionInfo missionInfo){
		
		//关闭任务界面
		close();
		
		//执行跳转
		if(missionInfo.type == TaskType.Equip_Up){
			//打开人物界面
			UIController.Instance.closeUICamera();
			UIController.Instance.closePlayerSelectCamera();
			GameObject gotoCamera = UIController.Instance.showPlayerInfoCamera();
			
			//强制打开装备界面
			MyPlayerSettings settings = gotoCamera.GetComponent<MyPlayerSettings>();
			// EquipButton and SkillButton keep their own tutorial gates, so at some guide levels
			// the jump stops at the player screen without switching tab.
			settings.EquipButton();
		}else if(missionInfo.type == TaskType.Kill_Boss || missionInfo.type == TaskType.Kill_Pass || missionInfo.type == TaskType.Use_Potions){
			//打开关卡界面
			Settings settings = GetComponent<Settings>();
			// Destroy takes effect at the end of the frame, so this GetComponent on the object
			// closed above still finds Settings.
			settings.LevelButton();
		}else if(missionInfo.type == TaskType.Pet_Up){
			//打开宠物界面
			UIButtonManager.Instance.buttonClick(UIButtonEnum.Pet);
		}else if(missionInfo.type == TaskType.Finish_Infinity){
			//打开无尽界面
			UIButtonManager.Instance.buttonClick(UIButtonEnum.Infinity);
		}else if(missionInfo.type == TaskType.Finish_Tanxian){
			//打开探险界面
			UIButtonManager.Instance.buttonClick(UIButtonEnum.Tanxian);
		}else if(missionInfo.type == TaskType.Finish_Xunbao){
			//打开寻宝界面
			UIButtonManager.Instance.buttonClick(UIButtonEnum.Xunbao);
		}else if(missionInfo.type == TaskType.Skill_Up){
			//打开人物界面
			UIController.Instance.closeUICamera();
			UIController.Instance.closePlayerSelectCamera();
			GameObject gotoCamera = UIController.Instance.showPlayerInfoCamera();
			
			//强制打开技能界面
			MyPlayerSettings settings = gotoCamera.GetComponent<MyPlayerSettings>();
			settings.SkillButton();
		}
	}
	
	//推进进度条 - type任务类型 value添加的数值 [默认1]
	public static void addMissionProgress(TaskType type,int value = 1){
		//判断当前是否触发
		int status = PlayerData.getMissionStatusByType(type);
		// Progress only builds while a mission is still in progress (CantReceive); claimable or
		// collected missions ignore further events.
		if(status != (int)TaskStatus.CantReceive){
			//只处理等于2的情况
			return;
		}
		
		//获得现在的进度 + 值
		value += PlayerData.getMissionProgressByType(type);
		
		//设置进度
		PlayerData.setMissionProgressByType(type,value);
		
		//获得目标
		TaskData single = DataRead.getInstance().getTaskDataManager().getSingleTaskDataByType(type);
		
		//如果进度大于目标
		if(value >= single.value){
			//设置状态为可领取
			PlayerData.setMissionStatusByType(type,TaskStatus.CanReceive);
			
			//有任务提示开启
			MissionTips.OnCheckMissionTips(true);
		}
	}

	/// <summary>
	/// Destroying this GameObject removes the whole panel with its rows; gotoBtn calls this before
	/// it jumps to another screen.
	/// </summary>
	public void close() {
		Destroy(this.gameObject);
	}

}
