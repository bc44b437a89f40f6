using System;

namespace Player
{
    /// <summary>The TestBots scene. SHELL: filled by the issue "TestBots".</summary>
    public static class TestBotsScene
    {
        public static Action<float> Build()
        {
            return _ => { };
        }
    }
}
