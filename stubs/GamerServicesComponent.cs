// Stand-in for XNA 3.1's GamerServicesComponent, the sign-in service that MonoGame does not have.
// It is a plain game component that does nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
