/*
 * Fills the coin and diamond labels from PlayerData on Awake and then every two seconds. A label
 * left unassigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountSwitch : MonoBehaviour
{

    public Text coin;
    public Text diamond;

    private float intervalTime;

    public enum type
    {
        coin,
        key,
        skillStone,
        ap,
    }


    void Awake()
    {
        Switch();
    }

    void Update()
    {
        intervalTime += Time.deltaTime;
        if (intervalTime >= 2)
        {
            intervalTime = 0;
            Switch();
        }
    }

    void Switch()
    {
        if (coin)
        {
            // Format "0" prints the value with no decimal places.
            coin.text = PlayerData.MyCoins.ToString("0");
        }
        if (diamond)
        {
            diamond.text = PlayerData.MyDiamonds.ToString("0");
        }
    }
}
