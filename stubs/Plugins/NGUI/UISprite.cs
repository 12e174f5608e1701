// Stand-in for NGUI's UISprite: a widget drawing a sprite of an atlas, chosen by name.
public class UISprite : UIWidget
{
	private string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
