/*
 * Loads a 512 by 512 card image named after the GameObject: for example, an object named X_Prefab
 * loads X.dp and names the texture X.
 */
using UnityEngine;

public class BigIcon : MonoBehaviour
{
	public enum IconType
    {
		Type_Card,
        Type_ItemIcon,
    }

	public IconType type = IconType.Type_Card;
	
	public Texture texture;

    public Vector2 offset;
    public Vector2 cardPrefabOffset;
    public float cardPrefabScale = 1.0f;

    public void LoadImage()
    {
        string goName = this.gameObject.name;
        string imageName = goName.Replace("_Prefab", ".dp");
        string bigImageName = goName.Replace("_Prefab", string.Empty);
        Texture2D imageData = null;
        ImageDataLoadManage.Instance.LoadCardImage(imageName, 512, 512, out imageData);
        imageData.name = bigImageName;
        texture = imageData;
    }
}
