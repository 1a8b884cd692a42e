/*
 * Shows a network wait overlay or a no-network dialog. Callers use the static showNetLoading,
 * which forwards through a static event to whichever enabled view is subscribed. Closing the
 * dialog stops auto save and returns to the Start scene.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NetLoadingView : MonoBehaviour {
	public GameObject viewGroup;
	public GameObject loading;
	public GameObject notNetDialog;

    //打开关闭等待框
    public static void showNetLoading(bool isShow, bool isShowNotNetDialog = false) {
		// With no enabled view subscribed the call does nothing, and the small tip camera is not
		// shown either.
		if (_showNetLoadingView != null) {
			UIController.Instance.showSmallTipCamera();
			_showNetLoadingView (isShow, isShowNotNetDialog);
		}
	}

	public void handler_ShowNetLoading(bool isShow, bool isShowNotNetDialog) {
		// The waiting overlay wins when both flags are true.
		if (isShow) {
			loading.SetActive (true);
			notNetDialog.SetActive (false);
			viewGroup.SetActive (true);
		} else if (isShowNotNetDialog) {
			viewGroup.SetActive (true);
			notNetDialog.SetActive (true);
			loading.SetActive (false);

            //屏蔽界面上其它控件的点击
            CanvasGroup top = transform.parent.GetComponent<CanvasGroup>();
            if (top != null)
            {
                top.blocksRaycasts = true;
            }
		} else {
			viewGroup.SetActive (false);
		}
	}

	public void closeNotNetDialog() {
		viewGroup.SetActive(false);

        //取消屏蔽界面上其它控件的点击
        CanvasGroup top = transform.parent.GetComponent<CanvasGroup>();
        if (top != null)
        {
            top.blocksRaycasts = false;
        }

		//暂无网络的时候，视为关闭游戏
		TactilePlayerData.CloseAutoSave ();
		LoadingManager.LoadingLevel ("Start");
	}

	private delegate void showNetLoadingView(bool isShow, bool isShowNotNetDialog);

	private static event showNetLoadingView _showNetLoadingView;

	private void OnEnable() {
		_showNetLoadingView += handler_ShowNetLoading;
	}

	private void OnDisable() {
		_showNetLoadingView -= handler_ShowNetLoading;
	}
}
