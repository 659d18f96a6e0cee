// Stands in for 2D Toolkit's plain sprite (tk2dSprite).
public class tk2dSprite : tk2dBaseSprite
{
}
