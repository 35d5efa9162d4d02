// Stand-in for UnityEngine.SocialPlatforms.Impl: empty, so that the game's using resolves.
namespace UnityEngine.SocialPlatforms.Impl;

internal class Unused
{
}
