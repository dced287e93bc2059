// Stand-in for XNA 3.1's SpriteBlendMode and SaveStateMode and the SpriteBatch.Begin that takes
// them, which MonoGame does not have. Begin maps them onto MonoGame's Begin(SpriteSortMode,
// BlendState); MonoGame keeps no device state to save, so SaveStateMode changes nothing.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive,
    }

    public enum SaveStateMode
    {
        None,
        SaveState,
    }

    public static class SpriteBatchStates
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode,
                                 SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            BlendState blendState = BlendState.Opaque;
            if (blendMode == SpriteBlendMode.AlphaBlend)
                blendState = BlendState.AlphaBlend;
            else if (blendMode == SpriteBlendMode.Additive)
                blendState = BlendState.Additive;

            spriteBatch.Begin(sortMode, blendState);
        }
    }
}
