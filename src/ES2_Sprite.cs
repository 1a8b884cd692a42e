/*
 * Saves a Sprite as texture, rect, normalized pivot, pixels-per-unit and name, and Read rebuilds
 * it with Sprite.Create from those values in the same order.
 */
using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_Sprite : ES2Type
{
	public ES2_Sprite() : base(typeof(Sprite))
	{
		this.key = 31;
	}

	public override void Write(object data, ES2Writer writer)
	{
        Sprite sprite = (Sprite)data;
        writer.Write(sprite.texture);
        writer.Write(sprite.rect);
        // The pivot comes from the bounds as -center/extents/2 + 0.5: a centred sprite gives 0.5,
        // and center.x 0.5 with extents.x 0.5 gives 0.
        var orgPiovt = new Vector2(-sprite.bounds.center.x / sprite.bounds.extents.x/2 + 0.5f, -sprite.bounds.center.y / sprite.bounds.extents.y / 2 + 0.5f);
        writer.Write(orgPiovt);
        writer.Write(sprite.textureRect.width / sprite.bounds.size.x);
        writer.Write(sprite.name);
	}

	public override object Read(ES2Reader reader)
	{
        // C# evaluates arguments left to right, so these reads follow the write order.
        Sprite sprite = Sprite.Create(reader.Read<Texture2D>(), reader.Read<Rect>(), reader.Read<Vector2>(), reader.Read<float>());
        sprite.name = reader.Read<string>();
        return sprite;
	}
}
