// Stand-in of Unity's Game Center namespace: the game only names it in a using line.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
    }
}
