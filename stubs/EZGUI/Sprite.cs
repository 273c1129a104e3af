// Stand-in for the SM2/EZ GUI `Sprite` class (a SpriteBase with one texture): SetPixelDimensions sets
// the sprite's size in pixels.
public class Sprite : SpriteBase
{
	public void SetPixelDimensions(int width, int height)
	{
		SetSize(width, height);
	}
}
