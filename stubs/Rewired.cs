// Stand-in for the Rewired input plug-in (not to be had here): ReInput.players.GetPlayer(id).GetButtonDown,
// with the button that the start presses for one frame.
namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            private readonly Player player = new Player();

            public Player GetPlayer(int playerId) { return player; }
        }
    }

    public class Player
    {
        //The button held down this frame, pressed by the start
        public string pressed;

        public bool GetButtonDown(string actionName) { return actionName == pressed; }
    }
}
