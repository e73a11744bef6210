// Stand-in for Spine's attachment loader for 2D Toolkit sprites (only a field type here).
public class SpriteCollectionAttachmentLoader
{
}
