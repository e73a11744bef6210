// Stand-in for 2D Toolkit's sprite.
public class tk2dSprite : tk2dBaseSprite
{
}
