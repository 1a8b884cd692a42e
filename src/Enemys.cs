using UnityEngine;

/// <summary>
/// An enemy in battle (tag "Enemy"); each hit lowers its hp, down to 0.
/// </summary>
public class Enemys : MonoBehaviour
{
    public int hp = 100;

    public void Hurt(HitProptery hit)
    {
        hp = Mathf.Max(0, hp - hit.danmage);
    }
}
