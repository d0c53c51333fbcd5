/*
 * Copies the whole screen from the current render target into a new RGB24 texture without mipmaps,
 * and applies it so the texture can be used.
 */
using UnityEngine;

public class screenShot : MonoBehaviour
{
	public Texture2D takeScreenShotTexture()
	{
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		return texture;
	}
}
