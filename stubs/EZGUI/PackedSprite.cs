// Stand-in for EZ GUI's PackedSprite: a SpriteBase whose frames come from an atlas (nothing more is
// used by the game: Delete, colour and size come from SpriteBase).
public class PackedSprite : SpriteBase
{
}
