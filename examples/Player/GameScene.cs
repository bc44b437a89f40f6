using System;

namespace Player
{
    /// <summary>The game scene. SHELL: filled by the issue "Game start".</summary>
    public static class GameScene
    {
        public static Action<float> Build(bool local)
        {
            return _ => { };
        }
    }
}
