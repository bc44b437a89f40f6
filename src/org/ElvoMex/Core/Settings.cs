using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core
{
    /// <summary>App-wide settings (GlobalModel) and the current game's model (Model).</summary>
    public static class Settings
    {
        public static DynamicModel GlobalModel { get; } = new SimpleModel();

        public static DynamicModel Model { get; set; } = new SimpleModel();

        public static void Invoke(string name, params object[] args)
        {
            Model.EventManager.Invoke(name, args);
        }
    }
}
