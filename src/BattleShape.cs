/*
 * Describes an attack, movement or AI area as a shape type plus offset and size values, which
 * range checks elsewhere read. The 3D constructor copies width and depth into the circle radii
 * Size and SizeZ. The short constructor builds on it with zero Y and Z offsets.
 */
using UnityEngine;

/// <summary>
/// 攻撃・移動・AIの範囲形状
/// </summary>
public class BattleShape
{
	public BattleDefine.ATTACK_SHAPE ShapeType;
	public float OffsetX;
	public float OffsetY;
	public float OffsetZ;
	public float Width;
	public float Height;
	public float Depth;
	/// <summary>円系の半径（X）</summary>
	public float Size;
	/// <summary>円系の半径（Z）</summary>
	public float SizeZ;
	/// <summary>中抜き円の内側の半径</summary>
	public float InnerSize;
	/// <summary>扇形の半角（度）</summary>
	public float AngleRange = 180f;
	/// <summary>扇形の向き（度）</summary>
	public float AngleOffset;

	public Vector3 OffsetPos { get { return new Vector3(OffsetX, OffsetY, OffsetZ); } }

	/// <summary>位置・大きさを3次元で指定</summary>
	public BattleShape(BattleDefine.ATTACK_SHAPE shapeType, float offsetX, float offsetY, float offsetZ, float width, float height, float depth)
	{
		ShapeType = shapeType;
		OffsetX = offsetX;
		OffsetY = offsetY;
		OffsetZ = offsetZ;
		Width = width;
		Height = height;
		Depth = depth;
		// Circle radii start out equal to the box width and depth, so both readings of the shape
		// agree unless a caller changes them afterwards.
		Size = width;
		SizeZ = depth;
	}

	/// <summary>横位置と大きさで指定（円の半径は X・Z とも width、高さと奥行きは height）</summary>
	public BattleShape(BattleDefine.ATTACK_SHAPE shapeType, float offsetX, float width, float height)
		: this(shapeType, offsetX, 0f, 0f, width, height, height)
	{
		// Replaces the depth-based radius so the circle is round; e.g. width 2 and height 5 give
		// Size 2, SizeZ 2 and Depth 5.
		SizeZ = width;
	}
}
