using UnityEngine;

/**
 * 画像情報を扱います.
 */
public class ImageAssets : BaseData
{
	/** テクスチャ名 */
    public string textureName;
	/** テキスチャ幅 */
    public int sizeWidth;
	/** テキスチャ高さ */
    public int sizeHeight;
	/** テクスチャ形式 */
    public int format;
	/** テキスチャ解放フラグ */
    public bool release;
	/** ファイルタイプ */
    public string type;
	/** 適応端末 */
    public string application;
}
