using UnityEngine;

/// <summary>
/// One row of the monster table: the model name of a monster and the key of its icon.
/// </summary>
public class MonsterData
{
    public int id;
    public string model;
    public string icon;

    private Sprite _iconSprite;

    /// <summary>
    /// The icon is the sprite of the prefab Images/&lt;icon&gt;, loaded once.
    /// </summary>
    public Sprite getMonsterIconSprite()
    {
        if (_iconSprite == null)
        {
            GameObject temp = Resources.Load<GameObject>("Images/" + icon);
            if (temp != null)
            {
                _iconSprite = temp.GetComponent<SpriteRenderer>().sprite;
            }
        }
        return _iconSprite;
    }
}
