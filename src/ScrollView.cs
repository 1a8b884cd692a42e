/*
 * Drives a character-selection panel that shows four character instances one at a time. OnEnable
 * spawns the characters under playerScrollSwitch and shares the array with it. It then shows the
 * current character and subscribes to MenuManager's player-set and refresh events, and Start fills
 * the experience bar and level. MoveLeft and MoveRight change the index curPlayer and call
 * showCurPlayer, which activates only that character, fills the title, combat power and
 * property-point hint, and raises ScrollViewManager events. Arrow buttons are hidden at either end
 * of the list and until the guide level reaches Level_05.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ScrollView : MonoBehaviour
{
    public GameObject connect;
    public float distance = 0;
    public List<float> targetPosX;
    private float startX;
    private float targetX;
    /// <summary>
    /// Index into players of the character on show, 0 to 3; OnEnable does not reset it, so a
    /// re-enabled panel shows the last choice again.
    /// </summary>
    private int curPlayer = 0;
    public float scrollRanage;
    private float targetScrollRanage;
    private float time = 0;
    public Transform front;
    public Transform ground;
    public float distance01;
    public List<float> targetPosX_small;
    public Camera targetCamera;
    public GameObject leftButton;
    public GameObject rightButton;
    /// <summary>
    /// Name of the character last shown; Again reports it, falling back to the first character's
    /// name when it is empty.
    /// </summary>
    public string targetName;
    public PlayerScrollSwitch playerScrollSwitch;
    /// <summary>
    /// Filled by addPlayer in OnEnable; getCurPlayer and the UI methods index it, so they need a
    /// prior enable.
    /// </summary>
    private Players[] players;
    public Text titleText;
    public Image expSlider;
    public Text expText;
    public Text lvText;
    public Text powerText;
    public GameObject propertyPointTips;
    private float mousePosition;
    #region 应该从外部传入的数据
    //黑幕和角色选择界面
    private Vector3 playerInitPosition = new Vector3(-312, -127, 0);
    private Vector3 playerInitScale = new Vector3(60, 60, 60);
    #endregion




    /// <summary>
    /// When the stored howToPlay flag is 1, targetCamera is switched off before the panel first
    /// enables.
    /// </summary>
    private void Awake()
    {
        if (TactilePlayerData.GetInt("howToPlay") == 1)
        {
            DisableCamera();
        }
    }

    /// <summary>
    /// Unity runs this after OnEnable, so players already exists when updateExpAndButton reads the
    /// current character.
    /// </summary>
    void Start()
    {
        connect.transform.localPosition = Vector3.zero;
        if (front)
        {
            // Lines front up with the first entry of targetPosX_small, keeping its own y and z.
            front.position = new Vector3(targetPosX_small[0], front.position.y, front.position.z);
        }
        updateExpAndButton();
    }

    public Players getCurPlayer()
    {
        return players[curPlayer];
    }

    /// <summary>
    /// 添加所有可以设置的人物
    /// </summary>
    void addPlayer()
    {
        // Slot order 0 to 3 is the order MoveLeft and MoveRight step through; only slot 0 starts
        // active, and each enable builds a new array of four instances.
        players = new Players[4];
        Transform tempParent = playerScrollSwitch.transform;
        players[0] = ObjectBuffer.InstantiateObject("Warrior", true).GetComponent<Players>();
        players[0].transform.parent = tempParent;
        players[0].transform.localPosition = playerInitPosition;
        players[0].transform.localScale = playerInitScale;
        players[0].gameObject.SetActive(true);

        players[1] = ObjectBuffer.InstantiateObject("Archer", true).GetComponent<Players>();
        players[1].transform.parent = tempParent;
        players[1].transform.localPosition = playerInitPosition;
        players[1].transform.localScale = playerInitScale;
        players[1].gameObject.SetActive(false);

        players[2] = ObjectBuffer.InstantiateObject("Mage", true).GetComponent<Players>(); ;
        players[2].transform.parent = tempParent;
        players[2].transform.localPosition = playerInitPosition;
        players[2].transform.localScale = playerInitScale;
        players[2].gameObject.SetActive(false);

        players[3] = ObjectBuffer.InstantiateObject("Assassin", true).GetComponent<Players>();
        players[3].transform.parent = tempParent;
        players[3].transform.localPosition = playerInitPosition;
        players[3].transform.localScale = playerInitScale;
        players[3].gameObject.SetActive(false);

        // playerScrollSwitch gets this same array, so showCurPlayer can hide the other slots
        // through it.
        playerScrollSwitch.players = players;
    }


    void OnEnable()
    {
        // addPlayer has to come first because showCurPlayer indexes players.
        addPlayer();
        showCurPlayer();
        MenuManager._playerSet += new MenuManager.PlayerSet(Handle_playerSet);
        MenuManager._refreshData += new MenuManager.RefreshData(Handle_refreshData);
    }

    /// <summary>
    /// When the menu reports the panel as open, the selected character is announced again once the
    /// frame has finished rendering.
    /// </summary>
    void Handle_playerSet(bool isOpen)
    {
        if (isOpen == true)
        {
            StartCoroutine(Again());
        }
    }

    void OnDisable()
    {
        // Removing a new delegate with the same target and method detaches the handler added in
        // OnEnable.
        MenuManager._playerSet -= new MenuManager.PlayerSet(Handle_playerSet);
        MenuManager._refreshData -= new MenuManager.RefreshData(Handle_refreshData);
    }

    IEnumerator Again()
    {
        yield return new WaitForEndOfFrame();
        ScrollInfos infos = new ScrollInfos();
        if (targetName == string.Empty)
        {
            infos.name = players[0].name;
        }
        else
        {
            infos.name = targetName;
        }
        ScrollViewManager.OnScrollFinished(infos);
    }

    void OnMouseDown()
    {

    }
    void OnMouseDrag()
    {
    }

    void OnMouseUp()
    {

    }

    /// <summary>
    /// Converts the mouse screen position through Camera.main, caches the world x in mousePosition
    /// and returns only that x.
    /// </summary>
    public float GetMousePosition
    {
        get
        {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePosition = worldPosition.x;
            return mousePosition;
        }
    }

    IEnumerator MoveTo()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < 4; i++)
        {
            if (i == curPlayer)
            {
                playerScrollSwitch.players[i].SetActivate(true);
                ScrollInfos infos = new ScrollInfos();
                infos.name = players[i].name;
                targetName = players[i].name;
                ScrollViewManager.OnScrollFinished(infos);
                titleText.text = players[i].name;
            }
            else
            {
                playerScrollSwitch.players[i].SetActivate(false);
            }
        }
        if (curPlayer == players.Length - 1)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }
        if (curPlayer == 0)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }
    }


    private ScrollInfos showCurPlayer()
    {
        ScrollInfos infos = new ScrollInfos();
        for (int i = 0; i < 4; i++)
        {
            if (i == curPlayer)
            {
                players[i].gameObject.SetActive(true);
                infos.name = players[i].name;
                infos.player = players[i];
                targetName = players[i].name;
                titleText.text = SlashTools.AddSpace(players[i].GetComponent<CharacterLocalization>().playerName);
                powerText.text = "战斗力:" + players[i].player.getCombatPower();
                // The hint shows only with unspent points and once the guide level reaches
                // Level_03; for example, 2 points at Level_02 keeps it hidden.
                if (players[i].player.spPoints == 0 || Manager.TargetLevel < GuideLevel.Level_03)
                    propertyPointTips.SetActive(false);
                else
                    propertyPointTips.SetActive(true);
                // Raised once, for the selected slot only, with infos carrying the Players
                // instance as well as its name.
                ScrollViewManager.OnScrollFinished(infos);
            }
            else
            {
                playerScrollSwitch.players[i].gameObject.SetActive(false);
            }
        }
        updateExpAndButton();
        return infos;
    }

    /// <summary>
    /// Refreshes combat power and the hint for the current character only; unlike showCurPlayer,
    /// the hint here depends on spPoints alone.
    /// </summary>
    void Handle_refreshData(Players player)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == curPlayer)
            {
                powerText.text = "战斗力:" + players[i].player.getCombatPower();
                if (players[i].player.spPoints == 0)
                {
                    propertyPointTips.SetActive(false);
                }
                else
                {
                    propertyPointTips.SetActive(true);
                }
                return;
            }
        }
    }

    void updateExpAndButton()
    {
        expText.text = getCurPlayer().player.exp.ToString() + " / " + getCurPlayer().player.targetExp.ToString();
        expSlider.fillAmount = getCurPlayer().player.exp / getCurPlayer().player.targetExp;
        lvText.text = "Lv " + getCurPlayer().player.lv.ToString();

        // Arrows hide at the list ends and below Level_05; for example, curPlayer 3 at Level_06
        // shows only the left arrow.
        if (curPlayer == players.Length - 1 || Manager.TargetLevel < GuideLevel.Level_05)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }
        if (curPlayer == 0 || Manager.TargetLevel < GuideLevel.Level_05)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }
    }

    /// <summary>
    /// At index 1 while the guide level equals exactly Level_05 the step is refused, so the third
    /// and fourth characters stay out of reach; the click sound plays whether or not the index
    /// moves.
    /// </summary>
    public void MoveRight()
    {
        if (curPlayer < players.Length - 1)
        {
            //第二套职业未开启
            if (curPlayer == 1 && Manager.TargetLevel == GuideLevel.Level_05)
                return;
            curPlayer++;
            // Start and direction events fire before showCurPlayer raises scroll-finished, so
            // listeners see start, move, then finish.
            ScrollViewManager.OnScrollStart();
            ScrollViewManager.OnMoveRight();
            showCurPlayer();
        }
        AudioManager.OnAudioPlay("CharacterButton", 1, 2);
    }

    public void MoveLeft()
    {
        if (curPlayer > 0)
        {
            curPlayer--;
            ScrollViewManager.OnScrollStart();
            ScrollViewManager.OnMoveLeft();
            showCurPlayer();
        }
        AudioManager.OnAudioPlay("CharacterButton", 1, 2);
    }

    private void DisableCamera()
    {
        // Hides targetCamera and stores howToPlay as 1, the value Awake checks on later loads.
        targetCamera.gameObject.SetActive(false);
        TactilePlayerData.SetInt("howToPlay", 1);
    }
}
