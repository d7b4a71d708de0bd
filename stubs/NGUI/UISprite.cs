// Stand-in for NGUI's UISprite, UISlicedSprite and UITiledSprite: plain, written from this project's callers.
public class UISprite : UIWidget
{
}

public class UISlicedSprite : UISprite
{
}

public class UITiledSprite : UISlicedSprite
{
}
