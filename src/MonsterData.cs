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
            GameObject prefab = Resources.Load<GameObject>("Images/" + icon);
            if (prefab != null)
            {
                _iconSprite = prefab.GetComponent<SpriteRenderer>().sprite;
            }
        }
        return _iconSprite;
    }
}
