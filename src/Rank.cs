/*
 * Leaderboard panel. On Start it requests the power ranking through HttpData and decodes the JSON
 * with MiniJSON into Hashtables. For each entry it clones the template row under scroll and grows
 * the content height by one row. It then shows the player's own rank, and close destroys the whole
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Rank : MonoBehaviour {

    public GameObject go;//模板

    public GameObject content;//内容
	
	public Transform scroll;
	
	public ScrollRect rect;

    public GameObject loading;//等待动画

    public Text myRankText;//我的排名

    /// <summary>
    /// Row height, used both to grow the content per row and to offset the content after loading.
    /// </summary>
    private int height = 70;//条目高度

	// Use this for initialization
	void Start () {
        loadRank();
	}

    /**
     * 关闭界面
     */
    public void close()
    {
        Destroy(this.gameObject);
    }

	public void change(Vector2 v)
	{
	}

    void loadRank()
    { 
        HttpData.instance.loadPowerRank(www =>
            {
                // Only a response without an error, arriving while the board is still open, fills
                // the list.
                if (www.error == null && this != null)
                {
                    // The decoded object is read as a "rank" array of entries with "lv", "n" and
                    // "p" keys, plus a "myRank" number.
                    string str = SlashTools.GetWWWContent(www);

                    Hashtable data = MiniJSON.jsonDecode(str) as Hashtable;

                    ArrayList rank = data["rank"] as ArrayList;

                    int myRank = (data["myRank"]).ToInt32();

                    for (int i = 0; i < rank.Count; i++)
                    {
                        Hashtable item = rank[i] as Hashtable;
                        int lv = (item["lv"]).ToInt32();
                        string playerName = item["n"].ToString();
                        int power = (item["p"]).ToInt32();

                        // i is the zero-based list position; addItem turns it into the shown rank.
                        addItem(lv, playerName, power , i);
                    }

                    myRankText.text = "我的排名:" + myRank;

                    // Integer arithmetic: 10 rows give -10*70/2 = -350, and 3 rows give -105,
                    // moving the content down by half its added height.
                    content.transform.localPosition = new Vector3(0, -rank.Count * height / 2, 0);
                }
            });
    }

    void addItem(int level,string name,int power , int index)
    {
        GameObject g = GameObject.Instantiate(go);
        g.SetActive(true);
        // The parent is set through Transform.parent, which keeps the world transform, so the
        // scale is reset to one right after.
        g.transform.parent = scroll;
        g.transform.localScale = Vector3.one;

        g.transform.FindChild("name").GetComponent<Text>().text = name;
        g.transform.FindChild("level").GetComponent<Text>().text = level + "";
        g.transform.FindChild("power").GetComponent<Text>().text = power + "";

        // Rows 0, 1 and 2 show the rank1, rank2 and rank3 objects instead of a number. Any later
        // row shows index+1, so index 5 reads "6".
        if (index == 0)
        {
            g.transform.FindChild("rank1").gameObject.SetActive(true);
            g.transform.FindChild("rankNumber").gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            g.transform.FindChild("rank2").gameObject.SetActive(true);
            g.transform.FindChild("rankNumber").gameObject.SetActive(false);
        }
        else if (index == 2)
        {
            g.transform.FindChild("rank3").gameObject.SetActive(true);
            g.transform.FindChild("rankNumber").gameObject.SetActive(false);
        }
        else {
            g.transform.FindChild("rankNumber").GetComponent<Text>().text = (index + 1) + "";
        }



        // Each row adds 70 to the content height, so after N rows it is the starting height plus
        // N*70.
        content.GetComponent<RectTransform>().sizeDelta += new Vector2(0, height);
    }
}
