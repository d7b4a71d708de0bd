// Stand-in for NGUI's UILabel: plain, written from this project's callers.
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int lineWidth;
}
