// Stand-in for NGUI's UILabel: a widget showing a text.
public class UILabel : UIWidget
{
	private string mText = "";

	public string text { get { return mText; } set { mText = value; } }
}
