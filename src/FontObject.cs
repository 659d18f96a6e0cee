using UnityEngine;

/// <summary>
/// フォント情報
/// </summary>
public class FontObject : ScriptableObject
{
	/// <summary>
	/// フォントファイル
	/// </summary>
	public Font FontFile;

	/// <summary>
	/// ビットマッップフォント＋設定
	/// </summary>
	public tk2dFont BitmapFont;

	/// <summary>
	/// フォントサイズ比率
	/// </summary>
	public Vector2 FontScale;

	/// <summary>
	/// 上部色
	/// </summary>
	public Color TopColor;

	/// <summary>
	/// 下部色
	/// </summary>
	public Color BottomColor;

	/// <summary>
	/// 文字の大きさ
	/// </summary>
	public int CharSize;

	/// <summary>
	/// フォントの大きさ
	/// </summary>
	public int FontSize;

	/// <summary>
	/// 色
	/// </summary>
	public Color FontColor;
}
